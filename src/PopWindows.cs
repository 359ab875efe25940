/*
 * Runs one timed level. Each frame it counts down myTimer, shows mistakes and the stored score,
 * and fails the level when time runs out or Mistakes goes above 32. LevelUp and LevelFail open
 * their panel and stop the car picked from Players, and Update then shows one interstitial for
 * whichever panel is active. The shared timeStop flag halts the countdown after a win, a fail or a
 * pause. Next marks the level completed and, after a delay, loads the next level or the level
 * select.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MadLevelManager;
public class PopWindows : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to run Start; later instances return before picking a car.
    /// </summary>
    public static PopWindows ins=null;
    public GameObject CanLevelUp;
    public GameObject CanLevelfail;
    public GameObject CanPause;
    public Text TimerText;
    public Text TotalScore;
    private GameObject Taxi;
    /// <summary>
    /// When true, Update skips the countdown and fail checks; LevelUp, LevelFail and Pause set it,
    /// and only Resume clears it.
    /// </summary>
    private bool timeStop;
    private bool completed;
    public int Mistakes;
    public int points;

    /// <summary>
    /// Seconds left in the level; 150 shows as 2:30.
    /// </summary>
    public float myTimer = 150f;
    public bool Refill;
    public Text misTxt;
    public Text FmisTxt;
    public Text SmisTxt;
    public Text PmisTxt;
    public Text FSTxt;
    public Text SSisTxt;
    public Text PSisTxt;
    public GameObject enginebtn;
    public GameObject seatbtn;
    public GameObject[] Players;
    /// <summary>
    /// Keeps the end-of-level interstitial to one per scene load.
    /// </summary>
    public bool AdsTrig;

	void Start () {
        GameStart = true;

        if (ins == null)
            ins = this;
        else
            return;

        // PlayerPrefs.GetInt returns 0 when the key is missing, so the first entry in Players is
        // used by default.
        int SelectedTaxiIndex = PlayerPrefs.GetInt("SelectedCarIndex");

        Taxi = Players[SelectedTaxiIndex];

        StartCoroutine(FbAdCall());
        StartCoroutine(AppLoveAdCall());
    }

    IEnumerator FbAdCall()
    {
        yield return new WaitForSeconds(80);
        ConsoliAds.Instance.ShowInterstitial(0);
    }

    IEnumerator AppLoveAdCall()
    {
        yield return new WaitForSeconds(150);
        ConsoliAds.Instance.ShowInterstitial(4);
    }



    void Update () {

        if(!AdsTrig)
        {
            // The win panel is checked first, so if both panels are active only the win ad plays.
            if (CanLevelUp.activeSelf)
            {
                ConsoliAds.Instance.ShowInterstitial(2);
                AdsTrig = true;
            }

            if(!AdsTrig && CanLevelfail.activeSelf)
            {
                ConsoliAds.Instance.ShowInterstitial(3);
                AdsTrig = true;
            }
        }
        
            
        // Read from PlayerPrefs every frame, so the 1200 added by PlayerScore appears at once.
        TotalScore.text = PlayerPrefs.GetInt("PlayerScore").ToString();


        misTxt.text = Mistakes.ToString();
        if(!timeStop)
        {
            ConvertTime();
            // Fails once Mistakes reaches 33.
            if(Mistakes > 32)
            {
                LevelFail(true);
                timeStop = true;
            }
            if(myTimer<=0.0f)
            {
                
                LevelFail(true);
                timeStop = true;
                // Overwrites what ConvertTime wrote this frame, so the display ends at zero.
                TimerText.text = "00:00";
            }
            
        }
        
    }

    void ConvertTime()
    {
        // Example: myTimer 125.4 gives minutes 2 and seconds 5, shown as "2:05".
        myTimer -= Time.deltaTime;
        //convert minute & seconds
        int minutes = Mathf.FloorToInt(myTimer / 60F);
        int seconds = Mathf.FloorToInt(myTimer - (60 * minutes));
        //create the format for the timer
        string niceTimer = string.Format("{0:0}:{1:00}", minutes, seconds);
        TimerText.text = niceTimer;
    }

    public void LevelUp(bool trigger)
    {
        if(trigger)
        {
            SmisTxt.text = Mistakes.ToString();
            // Shows the score from before PlayerScore adds this level's 1200.
            SSisTxt.text = PlayerPrefs.GetInt("PlayerScore").ToString();
            PlayerScore();
            CanLevelUp.SetActive(true);
            // With control off, a large brakeInput holds the car still under the panel.
            Taxi.GetComponent<RCC_CarControllerV3>().canControl = false;
            Taxi.GetComponent<RCC_CarControllerV3>().brakeInput = 500;
            timeStop = true;
            trigger = false;
        }
        
    }
    public void PlayerScore()
    {
        int Score = PlayerPrefs.GetInt("PlayerScore");
        // Each call adds a fixed 1200 to the saved total.
        Score += 1200;

        PlayerPrefs.SetInt("PlayerScore", Score);

        
    }
    public void LevelFail(bool trigger)
    {
        if(trigger)
        {
            FmisTxt.text = Mistakes.ToString();
            FSTxt.text = PlayerPrefs.GetInt("PlayerScore").ToString();
            CanLevelfail.SetActive(true);
            Taxi.GetComponent<RCC_CarControllerV3>().canControl = false;
            Taxi.GetComponent<RCC_CarControllerV3>().brakeInput = 500;
            timeStop = true;
            trigger = false;
        }
        
    }
    public void Next()
    {
        // Must run first so the coroutine sees completed as true.
        MarkLevelCompleted();
        StartCoroutine(WaitForAnimation());
    }
    public void Back()
    {
        SceneManager.LoadScene("MainMenu");
    }


    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Pause()
    {
        PmisTxt.text = Mistakes.ToString();
        PSisTxt.text = PlayerPrefs.GetInt("PlayerScore").ToString();
        timeStop = true;
        // Time.timeScale is unchanged, so the ad coroutines keep counting during the pause.
        Taxi.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        CanPause.SetActive(true);
    }

    public void Resume()
    {
        timeStop = false;
        CanPause.SetActive(false);
        Taxi.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }



    public void Rate()
    {

    }

    private void MarkLevelCompleted()
    {
        MadLevelManager.MadLevelProfile.SetCompleted(MadLevel.currentLevelName, true);
        completed = true;

    }

    private IEnumerator WaitForAnimation()
    {

        // Waits 2.2 seconds before leaving the scene.
        yield return new WaitForSeconds(2.2f);

        if (completed)
        {
            // After the last level, falls back to the level select.
            if (MadLevel.HasNext(MadLevel.Type.Level))
                MadLevel.LoadNext(MadLevel.Type.Level);
            else
                MadLevel.LoadLevelByName("Level Select");
        }
        else
        {
            MadLevel.LoadLevelByName("Level Select");
        }

    }

    public static bool GameStart;
}
