/*
 * Handles the main menu buttons. On start it initializes the ad and permission helpers, and Play
 * loads the "InAppPurchase" scene. Other buttons open store pages, switch the settings, rate and
 * exit panels, mute all audio, and save the chosen control scheme as a string under "Controls" in
 * PlayerPrefs.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

    public GameObject MainPanel,rate,exit,settings;
    public Button Volume;
    public Sprite VolOn,VolOff;
    /// <summary>
    /// False means sound on; VolumeTrigger flips it.
    /// </summary>
    private bool switchVol;

    // Use this for initialization
    void Start () {
        ConsoliAds.Instance.initialize(true);
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Play()
    {

		SceneManager.LoadScene("InAppPurchase");

    }

   

    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Games");
    }
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.samplegames.school.driving");
    }
    public void Settings()
    {
        settings.SetActive(true);
    }

    /// <summary>
    /// Starts the exit flow on the rate prompt; LaterRate then swaps it for the exit confirmation.
    /// </summary>
    public void ExitBtn()
    {
        rate.SetActive(true);
    }

    public void YesExitBtn()
    {
        Application.Quit();
    }

    public void NoExitBtn()
    {
        exit.SetActive(false);
    }

    /// <summary>
    /// Opens the store page, then hides the rate prompt.
    /// </summary>
    public void NowRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.samplegames.school.driving");
        rate.SetActive(false);

    }

    public void LaterRate()
    {
        rate.SetActive(false);
        exit.SetActive(true);
    }

    public void VolumeTrigger() {
        
        // The first press sets this to true and mutes (volume 0); the next press restores volume
        // 1.
        switchVol = !switchVol;
        if (switchVol == false)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }

        // The sprite follows the volume just set, not the flag.
        if (AudioListener.volume == 1)
        {
            Volume.GetComponent<Image>().sprite = VolOn;
        }
        if (AudioListener.volume == 0)
        {
            Volume.GetComponent<Image>().sprite = VolOff;
        }
		
    }

   

    public void Steering()
    {
        // Each of the three control buttons stores one of "Steer", "Tilt" or "Touch" and closes
        // settings.
        PlayerPrefs.SetString("Controls", "Steer");
        settings.SetActive(false);
    }
    public void Tilt()
    {
        PlayerPrefs.SetString("Controls", "Tilt");
        settings.SetActive(false);
    }
    public void Touch()
    {
        PlayerPrefs.SetString("Controls", "Touch");
        settings.SetActive(false);
    }
    public void CloseSettings()
    {
        settings.SetActive(false);
    }
}
