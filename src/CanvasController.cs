/*
 * Runs the race HUD for one scene: a three-second countdown, the race timer, boost and brake icons
 * that follow the pointer, a blinking wrong-way warning, pause and settings menus stored in
 * PlayerPrefs, and the results panel. Update counts mTime up from scene start. At 3 seconds it
 * calls CarInit.setGo, resets mTime to 0, and from then on mTime is the race time. finish builds
 * the results through showFinish, which ranks cars from CarPosController.fCars and saves best
 * time, stars, coins and the unlocked level. It then sets Global.sIsFinish so Update stops.
 * CarController, CarInit and CarPosController are fetched with GetComponent, so they must sit on
 * this same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour
{

    public RCC_UIController brake;
    public GameObject brakeIcon;
    public RCC_UIController nos;
    public GameObject nosIcon;

    public Text txtPos;
    public Text txtTime;
    public Text txtLap;
    /// <summary>
    /// Holds countdown seconds until the go signal, then is reset and holds race time; the
    /// elimination check, the timer text and the best-record logic all read it.
    /// </summary>
    public float mTime;

    public GameObject imgWrongWay;
    /// <summary>
    /// Handle of the running blink coroutine; showWrongWay starts a new one only while this is
    /// null, and the coroutine clears it when it ends.
    /// </summary>
    IEnumerator ieAlertWrongWay;
    /// <summary>
    /// Seconds of blinking left; every showWrongWay call refills it to 3, which extends a blink
    /// already running.
    /// </summary>
    float wrongWayTime;
    public GameObject pnBottom;
    public GameObject pnResult;
    public GameObject pnPause;
    public Text txtMusic;
    public Text txtSound;
    public Text txtQuality;
    public Text txtCoins;
    public Text txtElu;

    Terrain mTerrain;
    /// <summary>
    /// Time limit in seconds when only one car races; 0 means Update never ends the race by time.
    /// </summary>
    int mEluTime;

    /// <summary>
    /// Needs at least 8 entries, since showFinish reads index 7 for the player's row.
    /// </summary>
    public List<Sprite> mFlags;

    /// <summary>
    /// False during the countdown, true after setGo; it decides whether Update runs the countdown
    /// branch or the icon and timer branch.
    /// </summary>
    bool isGo;

    // Start is called before the first frame update
    void Start()
    {
        isGo = false;
        mEluTime = 0;
		txtCoins.text = PlayerPrefs.GetInt(Global.KEY_COINS) + " COINS";
        setTerrain();
        updateLap(0);
        mTime = 0;
        // A "MusicSound" value of 0 means on and 1 means off; any other value leaves the listener
        // and label as the scene set them.
        if (PlayerPrefs.GetInt("MusicSound") == 0)
        {
            // The AudioListener is reached two children below the object named "RCCMainCamera", so
            // this lookup depends on that hierarchy.
            GameObject.Find("RCCMainCamera").transform.GetChild(0).GetChild(0).GetComponent<AudioListener>().enabled = true;
            txtSound.text = "SOUND: ON";
        }
        else if (PlayerPrefs.GetInt("MusicSound") == 1)
        {
            GameObject.Find("RCCMainCamera").transform.GetChild(0).GetChild(0).GetComponent<AudioListener>().enabled = false;
            txtSound.text = "SOUND: OFF";
        }

        // "MusicMusic" uses the same 0 = on, 1 = off rule; when it is off, background music is
        // simply never started.
        if (PlayerPrefs.GetInt("MusicMusic") == 0)
        {
            Ads.Instance.playSound("bg");
            txtMusic.text = "MUSIC: ON";
        }
        else if (PlayerPrefs.GetInt("MusicMusic") == 1)
            txtMusic.text = "MUSIC: OFF";

        // When exactly one car races, the current map is looked up in Global.EliminationMap and
        // the matching entry of the parallel EliminationTime array becomes the limit; if the map
        // is absent, mEluTime stays 0.
        if (ValriroUtil.maxCar() == 1)
        {
            txtElu.gameObject.SetActive(true);
            for (int i = 0; i < Global.EliminationMap.Length; i++)
            {
                if (Global.sMap == Global.EliminationMap[i])
                {
                    mEluTime = Global.EliminationTime[i];
                    break;
                }
            }
            txtElu.text = ValriroUtil.secondToText(mEluTime);
        }
		Ads.Instance.hideBanner ();
    }

    /// <summary>
    /// Writes "lap/total" with singular or plural: lap 1 of 3 gives "1/3 LAPS", and lap 0 of 1
    /// gives "0/1 LAP". Start calls it with 0.
    /// </summary>
    public void updateLap(int lap)
    {
        if (Global.sLapTotal > 1)
			txtLap.text = lap + "/" + Global.sLapTotal + " LAPS";
        else
            txtLap.text = lap + "/" + Global.sLapTotal + " LAP";
    }

    /// <summary>
    /// Applies the stored quality index, shows its upper-cased name, and enables trees and foliage
    /// only at levels 4 and 5. The stored index must be a valid index into QualitySettings.names.
    /// </summary>
    void setTerrain()
    {
        mTerrain = GameObject.Find("Terrain").GetComponent<Terrain>();
        txtQuality.text = "QUALITY\n" + QualitySettings.names[PlayerPrefs.GetInt(Global.KEY_QUALITY)].ToUpper();
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt(Global.KEY_QUALITY));
        int quality = QualitySettings.GetQualityLevel();
        switch (quality)
        {
            case 4:
                mTerrain.drawTreesAndFoliage = true;
                break;
            case 5:
                mTerrain.drawTreesAndFoliage = true;
                break;
            default:
                mTerrain.drawTreesAndFoliage = false;
                break;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Once Global.sIsFinish is set, nothing below runs, so the timer and icons freeze on the
        // results screen.
        if (!Global.sIsFinish)
        {
            mTime += Time.deltaTime;
            if (isGo)
            {
                // The nos check runs before the brake check. When both are pressed, the brake
                // block runs last, hides the nos icon, and the brake icon is the one left showing
                // at the pointer.
                if (nos.pressing)
                {
                    brakeIcon.SetActive(false);
                    nosIcon.SetActive(true);
                    nosIcon.transform.position = Input.mousePosition;
                }
                else if (nosIcon.activeSelf)
                    nosIcon.SetActive(false);
                if (brake.pressing)
                {
                    nosIcon.SetActive(false);
                    brakeIcon.SetActive(true);
                    brakeIcon.transform.position = Input.mousePosition;
                }
                else if (brakeIcon.activeSelf)
                    brakeIcon.SetActive(false);
                txtTime.text = ValriroUtil.secondToText(mTime);
            }
            else
            {
                // The countdown truncates mTime, so 2.7 s gives time 2 and the alert shows "1".
                // When time reaches 3, updateAlert shows "GO", the cars are released, and mTime
                // restarts from 0 as race time.
                int time = (int)mTime;
                GetComponent<CarController>().updateAlert(time);
                if (time == 3)
                {
                    GetComponent<CarInit>().setGo();
                    mTime = 0;
                    isGo = true;
                }
            }
            // Escape toggles pause. Because of the else, the elimination check is skipped on that
            // frame. With a 90-second limit, finish fires on the first frame race time reaches 90.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                clickPause();
            }
            else if (mEluTime > 0 && mEluTime <= mTime)
            {
                finish();
            }
        }
    }

    /// <summary>
    /// Restarts the 3-second blink window on each call, but starts the coroutine only when none is
    /// running.
    /// </summary>
    public void showWrongWay()
    {
        wrongWayTime = 3;
        if (ieAlertWrongWay == null)
        {
            ieAlertWrongWay = alertWrongWay();
            StartCoroutine(ieAlertWrongWay);
        }
    }

    /// <summary>
    /// Flips the image every 0.25 s while time remains, so a fresh 3 s gives 12 flips.
    /// WaitForSeconds uses scaled time, so the blink slows while paused. At the end it hides the
    /// image and clears the handle so a later call can start again.
    /// </summary>
    IEnumerator alertWrongWay()
    {
        while (wrongWayTime > 0)
        {
            if (imgWrongWay.activeSelf)
                imgWrongWay.SetActive(false);
            else
                imgWrongWay.SetActive(true);
            wrongWayTime -= 0.25f;
            yield return new WaitForSeconds(0.25f);
        }
        imgWrongWay.SetActive(false);
        ieAlertWrongWay = null;
    }

    /// <summary>
    /// showFinish runs first, while CarPosController is still enabled. Disabling it afterwards
    /// stops SortCar, which freezes the fCars order used for the results. Objects named "Player"
    /// and "Script" must exist.
    /// </summary>
    public void finish()
    {
        Ads.Instance.showFullScreen(1);
        Ads.Instance.playSound("win");
		GameObject mPlayer = GameObject.Find("Player");
		GameObject mScript = GameObject.Find("Script");
        
        showFinish();
		mPlayer.GetComponent<CarSprite>().enabled = false;
		mPlayer.GetComponent<CarPosSprite>().enabled = false;
        mScript.GetComponent<CarPosController>().enabled = false;
        Global.sIsFinish = true;
        pnResult.SetActive(true);
    }

    /// <summary>
    /// Toggles pause. Pausing sets timeScale to 0.05 rather than 0, shows the banner and hides the
    /// bottom panel; resuming reverses each step and restores timeScale 1.
    /// </summary>
    public void clickPause()
    {
        Ads.Instance.playClick();
        if (pnPause.activeSelf)
        {
			Ads.Instance.hideBanner ();
			pnBottom.SetActive(true);
            pnPause.SetActive(false);
            Time.timeScale = 1f;
        }
        else
        {
			Ads.Instance.showBanner ();
			pnBottom.SetActive(false);
            pnPause.SetActive(true);
            Time.timeScale = 0.05f;
        }
    }

    /// <summary>
    /// State codes: 0 resume, 1 garage, 2 toggle music, 3 toggle sound, 4 cycle quality, 5 menu;
    /// any other value only plays the click.
    /// </summary>
    public void clickPauseOption(int state)
    {
        Ads.Instance.playClick();
        switch (state)
        {
            
		case 0:
			clickPause ();
			break;
			case 1:
			Ads.Instance.changeToPage("Garage");
				break;
            case 2:
                if (PlayerPrefs.GetInt("MusicMusic") == 0)
                {
                    // Turning music off stops the AudioSource on an object named "bg"; turning it
                    // on asks Ads to play "bg" again.
                    GameObject.Find("bg").GetComponent<AudioSource>().Stop();
                    PlayerPrefs.SetInt("MusicMusic", 1);
                    txtMusic.text = "MUSIC: OFF";
                }
                else if (PlayerPrefs.GetInt("MusicMusic") == 1)
                {
                    Ads.Instance.playSound("bg");
                    PlayerPrefs.SetInt("MusicMusic", 0);
                    txtMusic.text = "MUSIC: ON";
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("MusicSound") == 0)
                {
                    GameObject.Find("RCCMainCamera").transform.GetChild(0).GetChild(0).GetComponent<AudioListener>().enabled = false;
                    PlayerPrefs.SetInt("MusicSound", 1);
                    txtSound.text = "SOUND: OFF";
                }
                else if (PlayerPrefs.GetInt("MusicSound") == 1)
                {
                    GameObject.Find("RCCMainCamera").transform.GetChild(0).GetChild(0).GetComponent<AudioListener>().enabled = true;
                    PlayerPrefs.SetInt("MusicSound", 0);
                    txtSound.text = "SOUND: ON";
                }
                break;
            case 4:
                //quality
                int qua = PlayerPrefs.GetInt(Global.KEY_QUALITY);
                // The quality cap comes from system memory in MB: above 3500 gives 6, above 2500
                // gives 5, above 1500 gives 4, above 750 gives 3, otherwise 2.
                int qualityMax = 2;

                if (SystemInfo.systemMemorySize > 3500)
                    qualityMax = 6;
                else if (SystemInfo.systemMemorySize > 2500)
                    qualityMax = 5;
                else if (SystemInfo.systemMemorySize > 1500)
                    qualityMax = 4;
				else if (SystemInfo.systemMemorySize > 750)
					qualityMax = 3;
                // Cycles through 0 to qualityMax-1. With cap 4, a stored 2 becomes 3, and a stored
                // 3 becomes 4, which reaches the cap and wraps to 0. A stored value already above
                // the cap also becomes 0.
                if (qua < qualityMax)
                    qua++;
                if (qua >= qualityMax)
                    qua = 0;
                PlayerPrefs.SetInt(Global.KEY_QUALITY, qua);
                setTerrain();
                break;
		case 5:
			Ads.Instance.changeToPage("Menu");
			break;
        }
    }
    /// <summary>
    /// 0 opens the garage and 1 opens the menu. 2 first sets sMap to the highest unlocked level
    /// from KEY_LEVEL, then opens the garage.
    /// </summary>
    public void clicResult(int state)
    {
        Ads.Instance.playClick();
        switch (state)
        {
            case 0:
		Ads.Instance.changeToPage("Garage");
                break;
            case 1:
				Ads.Instance.changeToPage("Menu");
                break;
            case 2:
                Global.sMap = PlayerPrefs.GetInt(Global.KEY_LEVEL);
				Ads.Instance.changeToPage("Garage");
                break;
        }
    }

    /// <summary>
    /// Trades 100 stored coins for 100 boost units (CarController caps the meter at 270); with
    /// fewer than 100 coins, only the click plays.
    /// </summary>
    public void clickBoost()
    {
        Ads.Instance.playClick();
        if (PlayerPrefs.GetInt(Global.KEY_COINS) >= 100)
        {
            PlayerPrefs.SetInt(Global.KEY_COINS, PlayerPrefs.GetInt(Global.KEY_COINS) - 100);
            GetComponent<CarController>().updateBoost(100);
            txtCoins.text = PlayerPrefs.GetInt(Global.KEY_COINS) + " COINS";
        }
    }

    /// <summary>
    /// pnResult child 0 is the player summary and child 1 the ranking list. Row i+1 of the list
    /// shows position i, with children 0 place, 1 flag, 2 name, 3 time.
    /// </summary>
    void showFinish()
    {
        int fPos = 0;
        Transform pnRank = pnResult.transform.GetChild(1);
        Transform pnPlay = pnResult.transform.GetChild(0);

        List<CarPosSprite> mCars = GetComponent<CarPosController>().fCars;
        for (int i = 0; i < mCars.Count; i++)
        {
            // mPlayerDetail 100 marks the player. Rivals use 0..6, which index mFlags and
            // Global.PlayerNames, and mFlags[7] is the player's flag.
            if (mCars[i].mPlayerDetail == 100)
            {
                fPos = i + 1;
                pnRank.GetChild(i + 1).GetChild(0).GetComponent<Text>().text = (i + 1) + "";
                pnRank.GetChild(i + 1).GetChild(2).GetComponent<Text>().text = "YOU";
                pnRank.GetChild(i + 1).GetChild(0).GetComponent<Text>().color = Color.green;
                pnRank.GetChild(i + 1).GetChild(1).GetComponent<Image>().sprite = mFlags[7];
                pnRank.GetChild(i + 1).GetChild(2).GetComponent<Text>().color = Color.green;
                pnRank.GetChild(i + 1).GetChild(3).GetComponent<Text>().color = Color.green;
            }
            else
            {
                pnRank.GetChild(i + 1).GetChild(1).GetComponent<Image>().sprite = mFlags[mCars[i].mPlayerDetail];
                pnRank.GetChild(i + 1).GetChild(2).GetComponent<Text>().text = Global.PlayerNames[mCars[i].mPlayerDetail];
            }
			// A car with time 0 gets the time of the car ahead plus 1.99 s, written back so the
			// next car chains from it: 62.0 becomes 63.99, then 65.98. The first car is never
			// adjusted.
			float cTime = mCars[i].mTime;
			if (cTime == 0 && i > 0) {
				cTime = mCars [i-1].mTime + 1.99f;
				mCars [i].mTime = cTime;
			}
			pnRank.GetChild(i + 1).GetChild(3).GetComponent<Text>().text = ValriroUtil.secondToText(cTime);
        }

        // Hides rows for empty grid slots up to 8, so pnRank needs at least 9 children.
        for (int i = mCars.Count; i < 8; i++)
        {
            pnRank.GetChild(i + 1).gameObject.SetActive(false);
        }

        pnPlay.GetChild(0).GetChild(0).GetComponent<Text>().text = fPos + "";
        // Each place below first grays one more star image, from child 5 down: 2nd place grays one
        // and 6th or worse grays all five. This matches the star counts in initBonus.
        if (fPos >= 2)
        {
            pnPlay.GetChild(0).GetChild(5).GetComponent<Image>().color = Color.gray;
            if (fPos >= 3)
            {
                pnPlay.GetChild(0).GetChild(4).GetComponent<Image>().color = Color.gray;
                if (fPos >= 4)
                {
                    pnPlay.GetChild(0).GetChild(3).GetComponent<Image>().color = Color.gray;
                    if (fPos >= 5)
                    {
                        pnPlay.GetChild(0).GetChild(2).GetComponent<Image>().color = Color.gray;
                        if (fPos >= 6)
                        {
                            pnPlay.GetChild(0).GetChild(1).GetComponent<Image>().color = Color.gray;
                        }
                    }
                }
            }
        }

        // The best time is keyed by map number, and a stored 0 counts as no record. If this run is
        // not slower, its time becomes the saved best. Stored 75 and run 70 saves 70; stored 60
        // and run 70 keeps 60 and retitles the header "YOUR RECORD".
        float rTime = PlayerPrefs.GetFloat(Global.KEY_BEST_TIME + Global.sMap);
        if (rTime == 0)
            rTime = mTime;
        pnPlay.GetChild(1).GetChild(1).GetComponent<Text>().text = "BEST RECORD\n" + ValriroUtil.secondToText(rTime);
        if (rTime >= mTime)
            rTime = mTime;
        else
            pnPlay.GetChild(1).GetChild(0).GetComponent<Text>().text = "YOUR RECORD";
        pnPlay.GetChild(1).GetChild(3).GetComponent<Text>().text = "NEW RECORD\n" + ValriroUtil.secondToText(mTime);
        PlayerPrefs.SetFloat(Global.KEY_BEST_TIME + Global.sMap, rTime);
        
        // initBonus adds the coins to PlayerPrefs here, so the coin total read on the next line
        // already includes the bonus.
        pnPlay.GetChild(2).GetChild(5).GetComponent<Text>().text = initBonus(fPos) + "";
        pnPlay.GetChild(2).GetChild(2).GetComponent<Text>().text = PlayerPrefs.GetInt(Global.KEY_COINS) + "";

        // With a single car and race time over mEluTime, the header turns red and the stars and
        // reward groups are hidden.
        if (ValriroUtil.maxCar() == 1 && mEluTime < mTime)
        {
            pnPlay.GetChild(1).GetChild(0).GetComponent<Text>().text = "ELUMINATION";
            pnPlay.GetChild(1).GetChild(0).GetComponent<Text>().color = Color.red;
            pnPlay.GetChild(0).gameObject.SetActive(false);
            pnPlay.GetChild(2).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Place sets stars and coins: 1st gets 5 and the full sReward, and each later place down to
    /// 5th drops one star and one fifth of the reward. With sReward 100 that is 100, 80, 60, 40,
    /// 20. 6th or worse gets 0 stars and a flat 5 coins, and elimination gives 0 and 0.
    /// </summary>
    int initBonus(int fPos)
    {
        int bonus = Global.sReward;
        int mStar = 5;
        if (ValriroUtil.maxCar() == 1 && mEluTime < mTime)
        {
            mStar = 0;
            bonus = 0;
        }
        else if (fPos == 2)
        {
            mStar = 4;
            bonus = Global.sReward * 4 / 5;
        }
        else if (fPos == 3)
        {
            mStar = 3;
            bonus = Global.sReward * 3 / 5;
        }
        else if (fPos == 4)
        {
            mStar = 2;
            bonus = Global.sReward * 2 / 5;
        }
        else if (fPos == 5)
        {
            mStar = 1;
            bonus = Global.sReward / 5;
        }
        else if (fPos >= 6)
        {
            mStar = 0;
            bonus = 5;
        }

        // The saved star count per map only ever rises.
        if (mStar > PlayerPrefs.GetInt(Global.KEY_STAR + Global.sMap))
        {
            PlayerPrefs.SetInt(Global.KEY_STAR + Global.sMap, mStar);
        }

        PlayerPrefs.SetInt(Global.KEY_COINS, PlayerPrefs.GetInt(Global.KEY_COINS) + bonus);
        // The next map unlocks only with at least one star, on the frontier map or beyond, below
        // sMaxLevel. KEY_LEVEL 4 and a starred run on map 4 give 5; replaying map 2 changes
        // nothing.
        if (mStar > 0 && Global.sMap >= PlayerPrefs.GetInt(Global.KEY_LEVEL) && Global.sMap < Global.sMaxLevel)
        {
            PlayerPrefs.SetInt(Global.KEY_LEVEL, Global.sMap + 1);
        }
        return bonus;
    }
}
