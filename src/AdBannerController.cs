/*
 * Downloads an offers list from the URL set in the inspector when the component starts, parses the
 * first entry of the returned JSON into an OfferDetails object and logs each of its fields. The
 * JSON keys to read, and the strings that stand for each platform and offer type, all come from
 * serialized fields, so a change in the feed's format needs only inspector edits. Start launches
 * the FetchOffers coroutine. After a download without error, ProcessOffers parses the text and
 * calls GetPlatform and GetOfferType to map raw strings onto the enums.
 */
using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;
public class AdBannerController : MonoBehaviour {
  [SerializeField][Header("Offers list URL")] private string offerListUrl;
  [SerializeField][Header("Offers Panel")]private OffersPanelController offerPanelController;
  [SerializeField][Header("Offer List JSON Keys")] private string appNameKey;
  [SerializeField] private string appDescKey;
  [SerializeField] private string appIconURLKey;
  [SerializeField] private string platformKey;
  [SerializeField] private string appURLKey;
  [SerializeField] private string offerTypeKey;
  [SerializeField] private string offerValueKey;
  [SerializeField][Header("App Platform JSON value types")] private string _IOS;
  [SerializeField] private string _ANDROID;
  [SerializeField][Header("Offer Type JSON value types")] private string _COINS;
  [SerializeField] private string _HEARTS;
  [SerializeField] private string _SIMPLE_GUN_BULLETS;
  [SerializeField] private string _M134_BULLETS;
  [SerializeField] private string _MISSILES;

  /// <summary>
  /// unknown is the first member, so it is the default value of any OfferType field and the
  /// fallback that GetOfferType returns for an unmatched string.
  /// </summary>
  public enum OfferType {
    unknown,
    Coins,
    Hearts,
    SimpleGunBullets,
    M134Bullets,
    Missiles
  }

  /// <summary>
  /// A plain holder for one parsed offer; every property reads or writes its backing field with no
  /// checks.
  /// </summary>
  public class OfferDetails{
    private string appName;
    private string appDesc;
    private string appIconURL;

    /// <summary>
    /// unknown is first, so an OfferDetails that is never given a platform reports unknown.
    /// </summary>
    public enum AppPlatform {
		unknown,
		iOS,
		Android
	}
    private AppPlatform platform;
    private string appURL;
    private OfferType offerType;
    private int offerValue;
    public string AppName {
      get { return appName; }
      set { appName = value; }
    }
    public string AppDesc {
      get { return appDesc; }
      set { appDesc = value; }
    }
    public string AppIconURL {
      get { return appIconURL; }
      set { appIconURL = value; }
    }
    public AppPlatform Platform {
      get { return platform; }
      set { platform = value; }
    }
    public string AppURL {
      get { return appURL; }
      set { appURL = value; }
    }
    public OfferType OfferType {
      get { return offerType; }
      set { offerType = value; }
    }
    public int OfferValue {
      get { return offerValue; }
      set { offerValue = value; }
    }
  }

  private void Start(){
    StartCoroutine(FetchOffers());
  }

  private IEnumerator FetchOffers () {
    WWW offers = new WWW(offerListUrl);
    // Yielding the WWW object suspends the coroutine until the download finishes; error is null
    // only when the download succeeded.
    yield return offers;
    if (offers.error == null)
    {
      Debug.Log("Loaded following JSON string" +offers.text);
      ProcessOffers(offers.text);
    }
    else {
      Debug.Log("Unable to fetch offers list! ERROR: " + offers.error);
    }

  }

  private void ProcessOffers(string offersJSON){
    try
    {
      // Only the element at index 0 of the parsed root is read; any entries after it are ignored.
      JSONNode root = JSON.Parse (offersJSON);

      OfferDetails offer1 = new OfferDetails();
      offer1.AppName = root [0][appNameKey].Value;
      offer1.AppDesc = root [0][appDescKey].Value;
      offer1.AppIconURL = root [0][appIconURLKey].Value;
      offer1.AppURL = root [0][appURLKey].Value;
      offer1.Platform = GetPlatform(root[0][platformKey].Value);
      offer1.OfferType = GetOfferType(root [0][offerTypeKey].Value);
      // int.Parse throws on text that is not a whole number, for example "ten" or "3.5"; the catch
      // below logs the exception and the remaining log lines are skipped.
      offer1.OfferValue = int.Parse(root [0][offerValueKey].Value);
      Debug.Log("---------OFFERS----------");
      Debug.Log("App Name:"+offer1.AppName);
      Debug.Log("App Description:"+offer1.AppDesc);
      Debug.Log("App Icon URL:"+offer1.AppIconURL);
      Debug.Log("App URL:"+offer1.AppURL);
      Debug.Log("App Platform:"+offer1.Platform);
      Debug.Log("Offer Type:"+offer1.OfferType);
      Debug.Log("Offer Value:"+offer1.OfferValue);
      
    }
    catch(System.Exception ex) {
      Debug.LogError("Error occured while parsing Offers list JSON:"+ex);
    }
  }

  private OfferDetails.AppPlatform GetPlatform(string platform){
    // Comparison is exact and case-sensitive. _IOS is tested first, so if both inspector values
    // were equal every match would become iOS. Any other string logs an error and yields unknown
    // instead of throwing.
    if(platform == _IOS){
      return OfferDetails.AppPlatform.iOS;
    }
    else if (platform == _ANDROID){
      return OfferDetails.AppPlatform.Android;
    }
    Debug.LogError("Unable to identify the offer-app platform! - "+platform);
    return OfferDetails.AppPlatform.unknown;
  }

  private OfferType GetOfferType(string offerType){
    // Values are tested in this order and the first inspector string that matches wins. An
    // unmatched string logs an error and returns unknown, which ProcessOffers stores without
    // failing.
    if(offerType == _COINS){
      return OfferType.Coins;
    }
    else if(offerType == _HEARTS){
      return OfferType.Hearts;
    }
    else if(offerType == _SIMPLE_GUN_BULLETS){
      return OfferType.SimpleGunBullets;
    }
    else if (offerType == _M134_BULLETS){
      return OfferType.M134Bullets;
    }
    else if(offerType == _MISSILES){
      return OfferType.Missiles;
    }
    Debug.LogError("Unable to identify the offer-type! - "+offerType);
    return OfferType.unknown;
  }

  private void Update () {
    
  }

}
