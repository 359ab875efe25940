using UnityEngine;
using UnityEngine.Events;

public class RTBManager  {

   
	private RTBScene[] sceneList;

	/// <summary>
	/// One RTBScene per placement, so sceneIndex must lie in 0..size-1.
	/// </summary>
	public RTBManager(int size){
		sceneList = new RTBScene[size];
		for(int i=0;i<size;i++){
			sceneList[i] = new RTBScene ();
		}
	}

	public void LoadAdNetworkFromAPI(int sceneIndex, int sceneID, RequestedAdType requestedAdType, bool isFirstCall, bool userConsent){
		RTBScene tempScene = sceneList[sceneIndex];
		// Only a failed, completed or idle request for this ad type is started again; any other
		// state leaves the pending request alone.
		switch (tempScene.GetSceneState(requestedAdType)) {
		case RequestState.Failed:
		case RequestState.Completed:
		case RequestState.Idle:
			
			if (requestedAdType == RequestedAdType.InterstitialAd) {				
				tempScene.getRTBAdNetwork(sceneIndex, sceneID, requestedAdType, isFirstCall, userConsent);
				tempScene.onGetRTBInterstitialSuccess+=(adType, index, NewScene, isFirstCallFromAPI) => {
					CALogManager.Instance.Log("RTBNetworkResponseInterface OnFetchCompletedWithNewScene");
					ConsoliAds.Instance.replaceAndLoadRTBAdNetworkInSceneList(adType, index, NewScene, isFirstCallFromAPI);
				};
				tempScene.onGetRTBInterstitialFail += ConsoliAds.Instance.UpdateSceneFaildForRTB;

			} else {
				
				// Any ad type other than InterstitialAd is handled as rewarded video.
				tempScene.getRTBAdNetwork(sceneIndex, sceneID, requestedAdType, isFirstCall, userConsent);
				tempScene.onGetRTBRewardedVideoSuccess+=(adType, index, NewScene, isFirstCallFromAPI) => {
					CALogManager.Instance.Log("RTBNetworkResponseInterface OnFetchCompletedWithNewScene");
					ConsoliAds.Instance.replaceAndLoadRTBAdNetworkInSceneList(adType, index, NewScene, isFirstCallFromAPI);
				};
				tempScene.onGetRTBRewardedVideoFail += ConsoliAds.Instance.UpdateSceneFaildForRTB;

			}
			break;
		}
	}

}
