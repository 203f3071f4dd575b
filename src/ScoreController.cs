/*
 * Runs a score board made of ScoreItemController rows, found in Start from siObjectList and keyed
 * by item type. Items report button press, hold and release through NotifyEvent, which runs the
 * callbacks registered for that item and event. ShowScoreBoard switches the animator to the
 * configured open or close state, running the init callback before each opening. A second animator
 * on the high-score object plays its "Show" animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ScoreController : MonoBehaviour {
	public static string TAG = "ScoreController";

	Animator animator;
	Animator showHighScoreAnimator;

	bool isOpen = false;
	[SerializeField] string stateOpenStr;
	[SerializeField] string stateCloseStr;

	/// <summary>
	/// Null until Start runs; several methods below do nothing while it is null.
	/// </summary>
	Dictionary<ScoreItemType, ScoreItemController> siControllerList;
	Dictionary<ScoreItemType, List<EventCallbackController>> siEventCallbackList;

	[SerializeField] List<GameObject> siObjectList;

	SCORE_EVENT_CALLBACK initCallback;

	[SerializeField] GameObject highScore;
	public bool ShowHighScoreAnimation{
		get{ return showHighScoreAnimator.GetBool("Show"); }
		set{ showHighScoreAnimator.SetBool("Show", value); }
	}

	void Awake () {
		animator = GetComponent <Animator>();
		showHighScoreAnimator = highScore.GetComponent <Animator>();
	}

	void Initialize()
	{
		if (initCallback != null) {
			initCallback();
		}
	}

	public void ShowScoreBoard(bool show)
	{
		isOpen = show;

		// The init callback runs before the crossfade, so values it sets are in place when the
		// board opens. A crossfade of 0 seconds switches state at once.
		if (isOpen) {

             Initialize();

            animator.CrossFade(stateOpenStr, 0f);

		} else {
            Debug.Log("Closing score board");
			animator.CrossFade(stateCloseStr, 0f); 
		}
		}

    public void ShowHighScore(bool show)
    {
        ShowHighScoreAnimation = show;
    }

	void Start() {
		// Each object in siObjectList must carry a ScoreItemController with its own item type,
		// since Dictionary.Add throws on a repeated key.
		siEventCallbackList = new Dictionary<ScoreItemType, List<EventCallbackController>> ();
		siControllerList = new Dictionary<ScoreItemType, ScoreItemController> ();
		foreach(GameObject obj in siObjectList){
			ScoreItemController controller = obj.GetComponent<ScoreItemController> ();
			siControllerList.Add (controller.GetItemType(), controller);
		}
	}

    /// <summary>
    /// Registrations made before Start are dropped, because the early return fires while
    /// siControllerList is null. Callbacks are kept per item in registration order.
    /// </summary>
    public void RegisterEventCallback(ScoreItemType scoreItem, ScoreItemEvent siEvent, SCORE_EVENT_CALLBACK callback)
    {
        if (siControllerList == null)
            return;

        List<EventCallbackController> eventCallbackList;
        if (siEventCallbackList.ContainsKey(scoreItem))
        {
            eventCallbackList = siEventCallbackList[scoreItem];
            eventCallbackList.Add(new EventCallbackController(siEvent, callback));
        }
        else
        {
            eventCallbackList = new List<EventCallbackController>();
            eventCallbackList.Add(new EventCallbackController(siEvent, callback));
            siEventCallbackList.Add(scoreItem, eventCallbackList);
        }
    }

    public void RegisterInitCallback(SCORE_EVENT_CALLBACK initCallback)
    {
        this.initCallback = initCallback;
    }

    public void UpdateItemMultipleValue(ScoreItemType scoreItem, int multiple, int value)
    {
        if (siControllerList != null && siControllerList.ContainsKey(scoreItem))
        {
            siControllerList[scoreItem].SetMultipleValue(multiple, value);
        }
    }

    public void UpdateItemCount(ScoreItemType scoreItem, int count)
    {
        if (siControllerList != null && siControllerList.ContainsKey(scoreItem))
        {
            siControllerList[scoreItem].SetCount(count);
        }
    }

    /// <summary>
    /// Setting multiple and value to 0 makes each present item's count 0 as well.
    /// </summary>
    public void ResetItemCount()
    {
        if (siControllerList == null)
            return;
        
        ScoreItemType[] scoreItemArray = (ScoreItemType[])Enum.GetValues(typeof(ScoreItemType));
        foreach (ScoreItemType scoreItem in scoreItemArray)
        {
            if (siControllerList.ContainsKey(scoreItem))
            {
                siControllerList[scoreItem].SetMultipleValue(0, 0);
            }
        }
    }

    /// <summary>
    /// Runs only the callbacks whose event matches, in registration order; items or events with no
    /// callbacks are ignored.
    /// </summary>
    public void NotifyEvent(ScoreItemType scoreItem, ScoreItemEvent siEvent)
    {
        if (siEventCallbackList != null && siEventCallbackList.ContainsKey(scoreItem))
        {
            List<EventCallbackController> eventCallbacks = siEventCallbackList[scoreItem];
            foreach (EventCallbackController controller in eventCallbacks)
            {
                if (controller.GetEventType() == siEvent)
                {
                    controller.GetCallback().Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Pairs one event type with the callback to run for it.
    /// </summary>
    private class EventCallbackController
    {
        ScoreItemEvent eventType;
        SCORE_EVENT_CALLBACK callback;

        public EventCallbackController(ScoreItemEvent eventType, SCORE_EVENT_CALLBACK callback)
        {
            this.eventType = eventType;
            this.callback = callback;
        }

        public SCORE_EVENT_CALLBACK GetCallback()
        {
            return callback;
        }

        public ScoreItemEvent GetEventType()
        {
            return eventType;
        }
    }
}
