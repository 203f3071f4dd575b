// Stand-in for the ads SDK (GoogleMobileAds): not rebuilt. No ad is fetched or drawn; the banner and
// interstitial only keep their state and log what they do.
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdSize {
	}

	public class AdRequest {
	}
}

public class GoogleMobileAdsDemoScript : MonoBehaviour {
	public bool bannerActive;
	public GoogleMobileAds.Api.AdPosition bannerPosition;
	public bool interstitialLoaded;
	public bool interstitialShown;

	public void RequestBanner(GoogleMobileAds.Api.AdPosition position) {
		bannerActive = true;
		bannerPosition = position;
		Debug.Log("Ads: banner requested at " + position);
	}

	public bool IsBannerActive() {
		return bannerActive;
	}

	public void DestroyBanner() {
		if(bannerActive) Debug.Log("Ads: banner destroyed");
		bannerActive = false;
	}

	public void RequestInterstitial() {
		interstitialLoaded = true;
		Debug.Log("Ads: interstitial requested");
	}

	public IEnumerator ShowInterstitial() {
		while(!interstitialLoaded) yield return null;
		interstitialLoaded = false;
		interstitialShown = true;
		Debug.Log("Ads: interstitial shown");
	}
}
