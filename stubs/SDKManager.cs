// Stand-in for the ad SDK's manager: it logs each ad request and shows no ad.
using UnityEngine;

public class SDKManager
{
	public enum InterstitialAdsType
	{
		InterstitialHouseAd
	}
	static SDKManager instance = new SDKManager();

	public static SDKManager Instance()
	{
		return instance;
	}
	public void ShowInterstitialAds(InterstitialAdsType type)
	{
		Debug.Log("Ad requested: " + type);
	}
}
