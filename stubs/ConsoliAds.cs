// Stand-in for the ConsoliAds ad SDK, an ad service that is not rebuilt: each call is only logged.
using UnityEngine;

public class ConsoliAds {
	public static readonly ConsoliAds Instance = new ConsoliAds();

	public void LogScreen(string screenName){ Debug.Log("ConsoliAds LogScreen " + screenName); }
	public void ShowAd(int sceneIndex){ Debug.Log("ConsoliAds ShowAd " + sceneIndex); }
	public void showAdmobBanner(){ Debug.Log("ConsoliAds showAdmobBanner"); }
	public void hideAdmobBanner(){ Debug.Log("ConsoliAds hideAdmobBanner"); }
}
