// The jobs of ../shared/JOBS.md, run through the example's scenes as the program runs them.
using System;
using System.IO;
using System.Text.RegularExpressions;
using MadLevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Everything checked here (objects, PlayerPrefs, the console log) is static state, which is why
/// the assembly turns off parallel runs.
/// </summary>
public class JobTests : IDisposable
{
	readonly StringWriter log = new StringWriter();
	const string Write = "android.permission.WRITE_EXTERNAL_STORAGE", Read = "android.permission.READ_EXTERNAL_STORAGE";
	readonly RuntimePlatform platform = Application.platform;

	/// <summary>
	/// xUnit makes a new instance per test, so each test starts with a fresh level list, prefs and
	/// permission sets. Console output, where Debug.Log writes, goes to this test's own log.
	/// </summary>
	public JobTests()
	{
		Scenes.Setup();
		PlayerPrefs.DeleteAll();
		AndroidPermissionsManager.Granted.Clear();
		AndroidPermissionsManager.Refused.Clear();
		Console.SetOut(log);
	}

	/// <summary>
	/// Some tests set the static Application.platform, so it goes back to the value read when the
	/// instance was made.
	/// </summary>
	public void Dispose() => Application.platform = platform;

	static void Run(params string[] lines)
	{
		foreach (var line in lines) Scenes.Run(line);
	}

	static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		PlayerLoop.Frame(0);
	}

	static GameObject Find(string name) => GameObject.Find(name);
	static string Text(string name) => Find(name).GetComponent<Text>().text;
	static bool Shown(string name) => Find(name).activeSelf;
	/// <summary>
	/// Counts matches across this test's whole log; Escape keeps ? and . literal.
	/// </summary>
	int Logged(string line) => Regex.Matches(log.ToString(), Regex.Escape(line)).Count;

	[Fact]
	public void MenuButtons()
	{
		// Set before the load so the start-up expectations (ads initialized once, both storage
		// permissions) are checked on Android; Refused is empty, so the stub grants each.
		Application.platform = RuntimePlatform.Android;
		Load("MainMenu");
		Assert.Equal(1, Logged("ConsoliAds initialize"));
		Assert.True(AndroidPermissionsManager.IsPermissionGranted(Write) && AndroidPermissionsManager.IsPermissionGranted(Read));

		Run("Settings");
		Assert.True(Shown("SettingsPanel"));
		Run("Tilt");
		Assert.Equal("Tilt", PlayerPrefs.GetString("Controls"));
		Assert.False(Shown("SettingsPanel"));

		bool quit = false;
		Action onQuit = () => quit = true;
		// Removed right after YesExitBtn because the event is static; the stub Quit only raises
		// it, so the scene keeps running.
		Application.quitting += onQuit;
		Run("ExitBtn");
		Assert.True(Shown("RatePanel"));
		Run("LaterRate");
		Assert.True(!Shown("RatePanel") && Shown("ExitPanel"));
		Run("NoExitBtn");
		Assert.False(Shown("ExitPanel"));
		Run("YesExitBtn");
		Application.quitting -= onQuit;
		Assert.True(quit);
		Run("ExitBtn", "NowRate");
		Assert.Equal(1, Logged("OpenURL https://play.google.com/store/apps/details?id="));
		Assert.False(Shown("RatePanel"));

		Run("VolumeTrigger");
		Assert.True(AudioListener.volume == 0 && Find("Volume").GetComponent<Image>().sprite.name == "VolOff");
		Run("VolumeTrigger");
		Assert.True(AudioListener.volume == 1 && Find("Volume").GetComponent<Image>().sprite.name == "VolOn");

		Run("Play");
		Assert.Equal("InAppPurchase", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ShopBrowsesBuysAndPlays()
	{
		Load("InAppPurchase");
		Assert.Equal(1, PlayerPrefs.GetInt("Car_1"));
		Assert.True(Shown("Play") && !Shown("Buy") && Text("CarPrice") == "0");
		Run("NextBtn");
		Assert.True(!Shown("Play") && Shown("Buy") && Text("CarPrice") == "5000");
		// Destroy takes the old clone out of the object list, so Find gives null; the new clone
		// stands at CarPosition's z of 5.
		Assert.Null(Find("Car_1(Clone)"));
		Assert.Equal(5f, Find("Car_2(Clone)").transform.position.z);
		Run("BackBtn", "BackBtn");
		Assert.Equal("15000", Text("CarPrice"));

		// Two steps back and two forward return to the second car (index 1), priced 5000: a score
		// of 5000 is expected to fall short, and 6000 to buy it, leaving 1000.
		Run("NextBtn", "NextBtn");
		PlayerPrefs.SetInt("PlayerScore", 5000);
		Run("BuyBtn", "BuyNow");
		Assert.True(Shown("NotEnoughMoney") && !Shown("BuyWindow") && Text("TotalScore") == "5000");
		Run("CloseNotEnoughMoney");
		PlayerPrefs.SetInt("PlayerScore", 6000);
		Run("BuyBtn", "BuyNow");
		Assert.True(Shown("Play") && !Shown("Buy") && Text("TotalScore") == "1000");

		Run("Playbtn");
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedCarIndex"));
		Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
		Assert.Equal(1, Logged("StartApp showAd"));
	}

	[Fact]
	public void LevelTimerRunsOutAndFails()
	{
		PlayerPrefs.SetInt("SelectedCarIndex", 2);
		PlayerPrefs.SetInt("PlayerScore", 700);
		Run("level Level 1");
		Assert.Equal("2:30", Text("Timer"));
		PopWindows.ins.Mistakes = 4;
		// At 80.1 s (801 frames), interstitial 0 is expected but no fail. The 70 s after bring the
		// total to about 150.1 s, past the timer's 2:30, and only the selected taxi (index 2)
		// should lose control.
		Run("wait 80.1");
		Assert.Equal(1, Logged("ConsoliAds ShowInterstitial 0"));
		Assert.False(Shown("LevelFailWindow"));
		Run("wait 70");
		Assert.True(Shown("LevelFailWindow"));
		Assert.True(Text("Timer") == "00:00" && Text("FailMistakes") == "4" && Text("FailScore") == "700");
		Assert.False(PopWindows.ins.Players[2].GetComponent<RCC_CarControllerV3>().canControl);
		Assert.True(PopWindows.ins.Players[0].GetComponent<RCC_CarControllerV3>().canControl);
		Assert.Equal(1, Logged("ConsoliAds ShowInterstitial 3"));
		Assert.Equal(1, Logged("ConsoliAds ShowInterstitial 4"));
	}

	[Fact]
	public void MistakesFailPastThirtyTwo()
	{
		Run("level Level 1");
		// 32 mistakes survive a second of frames; 33 should fail within one 0.1 s frame.
		PopWindows.ins.Mistakes = 32;
		Run("wait 1");
		Assert.False(Shown("LevelFailWindow"));
		PopWindows.ins.Mistakes = 33;
		Run("wait 0.1");
		Assert.True(Shown("LevelFailWindow"));
	}

	[Fact]
	public void LevelUpPausesAndRestarts()
	{
		PlayerPrefs.SetInt("PlayerScore", 300);
		Run("level Level 1", "Pause");
		var body = PopWindows.ins.Players[0].GetComponent<Rigidbody>();
		Assert.True(Shown("PauseWindow") && body.constraints == RigidbodyConstraints.FreezeAll);
		Run("Resume");
		Assert.True(!Shown("PauseWindow") && body.constraints == RigidbodyConstraints.None);

		// The level-up window is expected to show the 300 score, while the stored score reaches
		// 1500.
		Run("Restart", "LevelUp true", "wait 1");
		Assert.True(Shown("LevelUpWindow"));
		Assert.True(Text("LevelUpScore") == "300" && PlayerPrefs.GetInt("PlayerScore") == 1500);
		Assert.False(PopWindows.ins.Players[0].GetComponent<RCC_CarControllerV3>().canControl);
		Assert.Equal(1, Logged("ConsoliAds ShowInterstitial"));
		Run("Back");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void NextGoesToTheNextLevelThenToLevelSelect()
	{
		// Setup puts Level 2 right after Level 1, and the load is expected between 2.1 s and 2.3 s
		// after Next. Level 3 has no Level entry after it, and its Next is expected to load
		// LevelSelect.
		Run("level Level 1", "Next", "wait 2.1");
		Assert.True(MadLevelProfile.IsCompleted("Level 1"));
		Assert.Equal("Level 1", MadLevel.currentLevelName);
		Run("wait 0.2");
		Assert.Equal("Level 2", MadLevel.currentLevelName);
		Run("level Level 3", "Next", "wait 2.3");
		Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ArrowTurnsToTheLevelsTarget()
	{
		// Level 2 has argument "1", and Target_2 stands at (0, 0, 10) from the arrow at the
		// origin, so a forward of (0, 0, 1) points at it.
		Run("level Level 2");
		var forward = Find("Arrow").transform.forward;
		Assert.True(forward.x == 0 && forward.z == 1);
	}

	[Fact]
	public void CullingShowsStayingAndHidesLeaving()
	{
		// Each name becomes that object's Collider as the argument; the Culling object's
		// SphereCollider counts as one too.
		Run("level Level 1", "OnTriggerExit Tree", "OnTriggerStay House", "OnTriggerExit Culling");
		Assert.False(Find("Tree").GetComponent<Renderer>().enabled);
		Assert.True(Find("House").GetComponent<Renderer>().enabled);
		Run("OnTriggerStay Tree");
		Assert.True(Find("Tree").GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void StoragePermissionsAskedOnlyOnAndroid()
	{
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
		Assert.Empty(AndroidPermissionsManager.Granted);

		Application.platform = RuntimePlatform.Android;
		AndroidPermissionsManager.Refused.Add(Write);
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
		Assert.Equal(1, Logged("permissions denied"));
		Assert.True(AndroidPermissionsManager.IsPermissionGranted(Read));

		AndroidPermissionsManager.Refused.Clear();
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
		// Three counts every grant logged in this test, including those from earlier calls.
		Assert.Equal(3, Logged("permissions granted"));
		Assert.True(AndroidPermissionsManager.IsPermissionGranted(Write));
	}

	[Theory]
	[InlineData(RequestedAdType.InterstitialAd)]
	[InlineData(RequestedAdType.RewardedVideo)]
	public void RTBRequestsOneAtATimeAndHandsOnTheAnswer(RequestedAdType adType)
	{
		// pending is static, so it is first cleared of requests left by other runs.
		RTBScene.pending.Clear();
		var manager = new RTBManager(2);
		manager.LoadAdNetworkFromAPI(1, 7, adType, true, true);
		// A second load for scene 1 while a request is pending is expected to add nothing.
		manager.LoadAdNetworkFromAPI(1, 7, adType, true, true);
		Assert.Single(RTBScene.pending);
		Assert.Equal(1, RTBScene.pending[0].sceneIndex);

		RTBScene.OnAdServerAnswer(false);
		Assert.Equal(1, Logged("ConsoliAds UpdateSceneFaildForRTB " + adType + " 1"));
		// After the failed answer a new request can go out, and a success answer is passed on.
		manager.LoadAdNetworkFromAPI(1, 7, adType, false, true);
		Assert.Single(RTBScene.pending);
		RTBScene.OnAdServerAnswer(true);
		Assert.Equal(1, Logged("ConsoliAds replaceAndLoadRTBAdNetworkInSceneList " + adType + " 1"));
	}
}
