// Stand-in for the ad service (AdmobStarter): it shows no ad, it only keeps whether the banner is shown
// and how many interstitials were asked for.
using UnityEngine;

public class AdmobStarter : MonoBehaviour {
	static AdmobStarter mInstance;

	public static AdmobStarter Instance {
		get {
			if(mInstance == null){
				GameObject g = new GameObject("AdmobStarter");
				DontDestroyOnLoad(g);
				mInstance = g.AddComponent<AdmobStarter>();
			}
			return mInstance;
		}
	}

	public bool isBannerShown { get; private set; }
	public int interstitialCount { get; private set; }

	public void ShowAdmob(){
		isBannerShown = true;
	}

	public void HideAdmob(){
		isBannerShown = false;
	}

	public void ShowInterstitial(){
		interstitialCount++;
	}
}
