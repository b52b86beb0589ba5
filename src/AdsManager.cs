using UnityEngine;
using UnityEngine.Advertisements;

public static class AdsManager {

	public static void ShowAd()
	{
		if (Advertisement.IsReady ()) {
			Advertisement.Show ();
		}
	}

	/// <summary>
	/// Leaves the outcome for GameController.Update: "RewardAd" 1 when the ad was watched to the end,
	/// 2 when no ad is available.
	/// </summary>
	public static void ShowRewardAd()
	{
		if (Advertisement.IsReady ()) {
			Advertisement.Show (new ShowOptions { resultCallback = HandleShowResult });
		} else {
			PlayerPrefs.SetInt ("RewardAd", 2);
		}
	}

	static void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished) {
			PlayerPrefs.SetInt ("RewardAd", 1);
		}
	}
}
