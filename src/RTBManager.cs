/*
 * Keeps one RTBScene per scene slot and starts real-time-bidding requests for interstitial or
 * rewarded video ads, wiring each scene's success and failure events to ConsoliAds. A request
 * starts only when the scene's state for that ad type is Failed, Completed or Idle. On success,
 * the fetched scene goes to ConsoliAds to replace and load.
 */
using UnityEngine;
using UnityEngine.Events;

public class RTBManager  {

   
	private RTBScene[] sceneList;

	public RTBManager(int size){
		// Every slot is filled here, so sceneIndex must lie between 0 and size minus 1.
		sceneList = new RTBScene[size];
		for(int i=0;i<size;i++){
			sceneList[i] = new RTBScene ();
		}
	}

	public void LoadAdNetworkFromAPI(int sceneIndex, int sceneID, RequestedAdType requestedAdType, bool isFirstCall, bool userConsent){
		RTBScene tempScene = sceneList[sceneIndex];
		// Any other state, such as a pending request, starts nothing.
		switch (tempScene.GetSceneState(requestedAdType)) {
		case RequestState.Failed:
		case RequestState.Completed:
		case RequestState.Idle:
			
			if (requestedAdType == RequestedAdType.InterstitialAd) {				
				tempScene.getRTBAdNetwork(sceneIndex, sceneID, requestedAdType, isFirstCall, userConsent);
				// The scene is kept between calls, so the handlers are taken off before they are added again.
				tempScene.onGetRTBInterstitialSuccess -= OnFetchCompletedWithNewScene;
				tempScene.onGetRTBInterstitialSuccess += OnFetchCompletedWithNewScene;
				tempScene.onGetRTBInterstitialFail -= ConsoliAds.Instance.UpdateSceneFaildForRTB;
				tempScene.onGetRTBInterstitialFail += ConsoliAds.Instance.UpdateSceneFaildForRTB;

			} else {
				
				tempScene.getRTBAdNetwork(sceneIndex, sceneID, requestedAdType, isFirstCall, userConsent);
				// Remove-then-add leaves exactly one subscription to the rewarded video events.
				tempScene.onGetRTBRewardedVideoSuccess -= OnFetchCompletedWithNewScene;
				tempScene.onGetRTBRewardedVideoSuccess += OnFetchCompletedWithNewScene;
				tempScene.onGetRTBRewardedVideoFail -= ConsoliAds.Instance.UpdateSceneFaildForRTB;
				tempScene.onGetRTBRewardedVideoFail += ConsoliAds.Instance.UpdateSceneFaildForRTB;

			}
			break;
		}
	}

	/// <summary>
	/// Passes the new scene, index and first-call flag through unchanged.
	/// </summary>
	void OnFetchCompletedWithNewScene(RequestedAdType adType, int index, RTBScene NewScene, bool isFirstCallFromAPI){
		CALogManager.Instance.Log("RTBNetworkResponseInterface OnFetchCompletedWithNewScene");
		ConsoliAds.Instance.replaceAndLoadRTBAdNetworkInSceneList(adType, index, NewScene, isFirstCallFromAPI);
	}

}
