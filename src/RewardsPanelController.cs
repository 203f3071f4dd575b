/*
 * Component for the rewards panel; its Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class RewardsPanelController : MonoBehaviour {

  private void Start () {
    
  }
  
  private void Update () {
    
  }
}
