/*
 * Runs the in-game HUD: it counts down the level's time limit each frame, turns the remaining
 * fraction into an earning tier, and ends the run by loading the Game Over scene when time runs
 * out or a crash is reported. Start must first read the level's time through setLevelValues,
 * because totalTime is copied from mytime and every later fraction divides by it. Touches on named
 * on-screen buttons are passed on as throttle and handbrake values in PlayerPrefs rather than
 * through direct references.
 */
using UnityEngine;
using System.Collections;

public class HudCameraScript : MonoBehaviour
{
    public bool isPause, gameOver;
    public GameObject Vehicle;
    public float mytime;
    public float timeBarValue,totalTime;
    public int earning;
    RaycastHit hit;
    Ray myRay;
    Ray ray;
    public Touch touch;
    public GameObject Vehicle1;
    public GameObject Vehicle2;
    public GameObject Vehicle3;
    public GameObject Vehicle4;
    void Awake()
    {
    }
    void Start()
    {
        Ads.instance.HideAdmobBannerAd();
        setLevelValues();
        // Fixes the denominator for the time bar; with level 3 this is 120, so 60 seconds left
        // gives a fraction near 0.5.
        totalTime = mytime;
        timeBarValue = 0.5229497f;
        #region Select Vehicle
            // Only stored values 1 to 4 activate a vehicle; any other value activates none and
            // leaves Vehicle as set in the Inspector.
            if (PlayerPrefs.GetInt("Vehicle") == 1)
            {
                Vehicle1.SetActive(true);
                Vehicle = Vehicle1;
            }
            if (PlayerPrefs.GetInt("Vehicle") == 2)
            {
                Vehicle2.SetActive(true);
                Vehicle = Vehicle2;
            }
            if (PlayerPrefs.GetInt("Vehicle") == 3)
            {
                Vehicle3.SetActive(true);
                Vehicle = Vehicle3;
            }
            if(PlayerPrefs.GetInt("Vehicle") == 4)
            {
                Vehicle4.SetActive(true);
                Vehicle = Vehicle4;
            }
        #endregion
        if (PlayerPrefs.GetInt("Level") == 1)
        {
          
        }
        startFunction();
    }
    void Update()
    {
        gameCalculation();
        // Each touch is raycast from the main camera, and touches that hit no collider are
        // ignored.
        for (int i = 0; i < Input.touchCount; i++)
        {
            touch = Input.GetTouch(i);
            myRay = Camera.main.ScreenPointToRay(touch.position);
            if (Physics.Raycast(myRay, out hit))
            {
                if (touch.phase == TouchPhase.Began)
                    touchBeganFunctions(hit);
                if (touch.phase == TouchPhase.Ended)
                    touchEndFunctions(hit);
            }
        }
    }
    void touchBeganFunctions(RaycastHit mhit)
    {
        if (mhit.collider.name == "race")
        {
            PlayerPrefs.SetFloat("throttle", 1);
        }
        if (mhit.collider.name == "break-reverse normal")
        {
            PlayerPrefs.SetFloat("handbrake", 1);
        }
    }
    /// <summary>
    /// Ignores which collider was hit, so ending any touch over any collider releases both throttle
    /// and handbrake.
    /// </summary>
    void touchEndFunctions(RaycastHit mhit)
    {
        PlayerPrefs.SetFloat("throttle", 0);
        PlayerPrefs.SetFloat ("handbrake", 0); 
    }
    public void gameCalculation()
    {
            if (!isPause)
            {
                mytime = mytime - Time.deltaTime;

                if (!gameOver)
                {
                    // Fraction of time left, taken one frame ahead; it stops updating once
                    // gameOver is set.
                    timeBarValue = (mytime - Time.deltaTime) / totalTime;
                }
            }
            // Reached when mytime has run down to about zero; the run is recorded with no earning
            // and a TimeUp reason before the scene loads.
            if (timeBarValue <= 0)
            {
                gameOver = true;
                    PlayerPrefs.SetInt("Earning", 0);
                    PlayerPrefs.SetInt("Time", 0);
                    PlayerPrefs.SetString("GameOver","TimeUp");
                    Application.LoadLevel("Game Over");
            }
        // Tiers overlap at their bounds: at exactly 0.5 both the first and second checks pass, and
        // the later one leaves earning at 120; above 0.9 earning keeps its previous value.
        if (timeBarValue <= 0.9f && timeBarValue >= 0.5f)
        {
            earning = 150;
        }
        if (timeBarValue <= 0.5f && timeBarValue >= 0.3f)
        {
            earning = 120;
        }
        if (timeBarValue <= 0.3f && timeBarValue >= 0)
        {
            earning = 90;
        }
    }
    public void playBreakSound()
    {
    }
    public void playBusSound()
    {
    }
    public void stopBusSound()
    {
    }
    public void setConsumeLifeFlag()
    {
      
    }
    public void gameOverFunction()
    {
        gameOver = true;
        PlayerPrefs.SetInt("Earning", 0);
        PlayerPrefs.SetInt("Time", 0);
        PlayerPrefs.SetString("GameOver", "Crash");
        Application.LoadLevel("Game Over");
    }
    /// <summary>
    /// Lets a caller that starts this with StartCoroutine delay the crash ending by the given
    /// number of seconds.
    /// </summary>
    public IEnumerator WaitAndExecuteFunction(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        gameOverFunction();
    }
    public void BusStopFunction()
    {
    }
    void startFunction()
    {
      }
    void setLevelValues()
    {
        // Level 0 gets 300 seconds and levels 1 to 20 get 120; any other level keeps mytime from
        // the Inspector.
        switch (PlayerPrefs.GetInt("Level"))
        {
            case 0:
                mytime = 300;
                break;
            case 1:
                mytime = 120;
                break;
            case 2:
                mytime = 120;
                break;
            case 3:
                mytime = 120;
                break;
            case 4:
                mytime = 120;
                break;
            case 5:
                mytime = 120;
                break;
            case 6:
                mytime = 120;
                break;
            case 7:
                mytime = 120;
                break;
            case 8:
                mytime = 120;
                break;
            case 9:
                mytime = 120;
                break;
            case 10:
                mytime = 120;
                break;
            case 11:
                mytime = 120;
                break;
            case 12:
                mytime = 120;
                break;
            case 13:
                mytime = 120;
                break;
            case 14:
                mytime = 120;
                break;
            case 15:
                mytime = 120;
                break;
            case 16:
                mytime = 120;
                break;
            case 17:
                mytime = 120;
                break;
            case 18:
                mytime = 120;
                break;
            case 19:
                mytime = 120;
                break;
            case 20:
                mytime = 120;
                break;
        }
	}
}
