/*
 * Clears isFirstTime on each start, so the ad and event below depend only on the remove-ads key;
 * the screen name is logged either way.
 */
using UnityEngine;

public class SceneAds : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameManager.Instance.isFirstTime = false;
		if (!PlayerPrefsX.GetBool("dinoattack_remove_ads") && !GameManager.Instance.isFirstTime) {
			GameManager.Instance.isFirstTime = true;
			ConsoliAds.Instance.ShowAd(2);
			ConsoliAds.Instance.LogEvent("ButtonClick", "FinalScene", "pause", 0);
		}
		ConsoliAds.Instance.LogScreen("FinalScene");
	}
}
