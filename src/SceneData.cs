/*
 * Save data for scenes: a serializable list of per-scene purchase flags plus the scene the player
 * chose, with a nested SceneDetails type that pairs one scene with its flag.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class SceneData
{
    /*
     * Purchase status of each scene.
     */
    private List<SceneDetails> sceneDetailsList;

    /*
     * Selected scene saves the scene that the user choses to play on.
     */
    private SceneItems selectedScene;

    public SceneData()
    {
    }

    public void SetSceneDetailsList(List<SceneDetails> sceneDetailsList)
    {
        this.sceneDetailsList = sceneDetailsList;
    }

    public void SetSelectedScene(SceneItems scene)
    {
        this.selectedScene = scene;
    }

    /// <summary>
    /// Builds a new dictionary on every call. It returns null when no list was set and an empty
    /// dictionary for an empty list; Dictionary.Add throws if the list holds the same scene twice.
    /// </summary>
    public Dictionary<SceneItems, bool> GetSceneDetails()
    {
        if (sceneDetailsList == null)
            return null;
        
        Dictionary<SceneItems, bool> dictionary = new Dictionary<SceneItems, bool>();
        foreach (SceneDetails sceneDetails in sceneDetailsList)
        {
            dictionary.Add(sceneDetails.GetScene(), sceneDetails.GetPurchaseStatus());
        }
        
        return dictionary;
    }

    /// <summary>
    /// Returns the selected scene
    /// </summary>
    public SceneItems GetSelectedScene()
    {
        return selectedScene;
    }

    /// <summary>
    /// Its fields are set only in the constructor and exposed through getters.
    /// </summary>
    [System.Serializable]
    public class SceneDetails
    {
        private SceneItems scene;
        private bool purchaseStatus;

        public SceneDetails(SceneItems scene, bool isPurchased)
        {
            this.scene = scene;
            this.purchaseStatus = isPurchased;
        }

        public SceneItems GetScene()
        {
            return scene;
        }

        public bool GetPurchaseStatus()
        {
            return purchaseStatus;
        }
    }
}
