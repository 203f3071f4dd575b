/*
 * Panel component whose SetContent takes one offer's name, description, icon, type and value.
 */
using UnityEngine;

public class OffersPanelController : MonoBehaviour {

  public void SetContent(string appName,string appDescription, Sprite appIcon, AdBannerController.OfferType offertype, int offerValue){

  }
}
