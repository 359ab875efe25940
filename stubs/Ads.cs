// Stand-ins for the ConsoliAds and StartApp ad SDKs: they show no ads and only log what they are
// asked. RTBScene keeps its requests, as no ad server is reached here; OnAdServerAnswer stands for
// the server's answer and only tests call it.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum RequestedAdType { InterstitialAd, RewardedVideo }
public enum RequestState { Idle, Requested, Completed, Failed }

public class ConsoliAds
{
	public static ConsoliAds Instance { get; } = new ConsoliAds();
	public void initialize(bool userConsent) => Debug.Log("ConsoliAds initialize " + userConsent);
	public void ShowInterstitial(int sceneIndex) => Debug.Log("ConsoliAds ShowInterstitial " + sceneIndex);
	public void replaceAndLoadRTBAdNetworkInSceneList(RequestedAdType adType, int sceneIndex, RTBScene newScene, bool isFirstCall)
		=> Debug.Log("ConsoliAds replaceAndLoadRTBAdNetworkInSceneList " + adType + " " + sceneIndex);
	public void UpdateSceneFaildForRTB(RequestedAdType adType, int sceneIndex, bool isFirstCall)
		=> Debug.Log("ConsoliAds UpdateSceneFaildForRTB " + adType + " " + sceneIndex);
}

public class CALogManager
{
	public static CALogManager Instance { get; } = new CALogManager();
	public void Log(string message) => Debug.Log(message);
}

public class RTBScene
{
	// The requests sent to the ad server, oldest first, until it answers.
	public static readonly List<(RTBScene scene, RequestedAdType adType, int sceneIndex, bool isFirstCall)> pending =
		new List<(RTBScene, RequestedAdType, int, bool)>();
	readonly Dictionary<RequestedAdType, RequestState> states = new Dictionary<RequestedAdType, RequestState>();

	public event Action<RequestedAdType, int, RTBScene, bool> onGetRTBInterstitialSuccess, onGetRTBRewardedVideoSuccess;
	public event Action<RequestedAdType, int, bool> onGetRTBInterstitialFail, onGetRTBRewardedVideoFail;

	public RequestState GetSceneState(RequestedAdType adType) => states.TryGetValue(adType, out var s) ? s : RequestState.Idle;

	public void getRTBAdNetwork(int sceneIndex, int sceneID, RequestedAdType adType, bool isFirstCall, bool userConsent)
	{
		states[adType] = RequestState.Requested;
		pending.Add((this, adType, sceneIndex, isFirstCall));
	}

	// The ad server's answer to the oldest pending request.
	public static void OnAdServerAnswer(bool success)
	{
		var (scene, adType, sceneIndex, isFirstCall) = pending[0];
		pending.RemoveAt(0);
		scene.states[adType] = success ? RequestState.Completed : RequestState.Failed;
		bool interstitial = adType == RequestedAdType.InterstitialAd;
		if (success)
			(interstitial ? scene.onGetRTBInterstitialSuccess : scene.onGetRTBRewardedVideoSuccess)?.Invoke(adType, sceneIndex, new RTBScene(), isFirstCall);
		else
			(interstitial ? scene.onGetRTBInterstitialFail : scene.onGetRTBRewardedVideoFail)?.Invoke(adType, sceneIndex, isFirstCall);
	}
}

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void showAd() => Debug.Log("StartApp showAd");
		public static void loadAd() => Debug.Log("StartApp loadAd");
	}
}
