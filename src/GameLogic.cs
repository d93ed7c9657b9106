/*
 * Drives one gameplay scene. Start hides every panel and character, activates the character and
 * level geometry chosen in GameManager.Instance, and opens either the help sequence (level 1) or
 * the info dialog (level 2 and up). The public methods are UI button handlers and gameplay
 * callbacks that toggle panels, swap between the main and front cameras, and flip the shared
 * GameManager flags isPause, isAttack, isCaught, isGameOver and isGameComplete. The on-screen
 * joystick is hidden whenever a panel covers the screen and shown again when it closes. Coin
 * totals and level unlocking are read from and written to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Scene panels and pieces; Start hides or shows each of them according to the current level
    /// and selected character.
    /// </summary>
    public GameObject pauseObj;
    public GameObject helpObj;
    public GameObject levelComplete;
    public GameObject levelFail;
    public GameObject infoDialog;

    public GameObject player1;
    public GameObject player2;
    public GameObject player3;

    public GameObject level1;
    public GameObject level2;
    public GameObject level3;
    public GameObject level4;

    /// <summary>
    /// The active character, one of player1 to player3, chosen in Start; Attack and resetToIdle
    /// animate its first child.
    /// </summary>
    private GameObject player;

    /// <summary>
    /// Accumulated yaw offset in degrees used by cameraBtn; starts at 0 and sweeps between +340 and
    /// -340.
    /// </summary>
    private float angle;
    /// <summary>
    /// True only from Start on level 1 until the first stopHelp, so the info dialog follows the
    /// help screen once.
    /// </summary>
    private bool isStart;

    /// <summary>
    /// Direction of the cameraBtn sweep; flips when angle passes the +320 or -320 limit.
    /// </summary>
    private bool increaseAngle = true;
    // Use this for initialization
    void Start()
    {
        player1.SetActive(false);
		player2.SetActive (false);
		player3.SetActive (false);
        pauseObj.SetActive(false);
        helpObj.SetActive(false);
        levelComplete.SetActive(false);
        levelFail.SetActive(false);
        // PlayerPrefs.GetInt returns 0 for a key that was never written, so a first run shows 0
        // coins.
        GameObject.Find("CoinsVal").GetComponent<Text>().text = "" + PlayerPrefs.GetInt("total_coins");

        // Clears per-run GameManager state before the level is set up.
        GameManager.Instance.resetValues();

        // Only selections 1, 2 and 3 assign player; the SetActive below shows whichever one was
        // picked.
        if (GameManager.Instance.selectedPlayer == 1)
        {
            player = player1;
        }
        else if (GameManager.Instance.selectedPlayer == 2)
        {
            player = player2;
        }
        else if(GameManager.Instance.selectedPlayer == 3)
        {
            player = player3;
        }
        player.SetActive(true);
        
        // Levels build on each other: level 2 shows level1 and level2 together and level 5 shows
        // all four, while 3 and 4 show only their own piece.
        if (GameManager.Instance.CurrentLevel == 1)
        {
            isStart = true;
            level1.SetActive(true);
            // Enables the level-1 page of the info dialog now, although the dialog itself is
            // opened later by stopHelp.
            infoDialog.transform.FindChild("" + 1).GetComponent<Image>().enabled = true;

            showHelpScreen();
        }
        if (GameManager.Instance.CurrentLevel == 2)
        {
            level1.SetActive(true);
            level2.SetActive(true);
        }

        if (GameManager.Instance.CurrentLevel == 3)
        {
            // Levels 3 and 4 move the object tagged Player to a named spawn marker; only level 3
            // also resets its rotation.
            GameObject.FindWithTag("Player").transform.position = GameObject.Find("level3Pos").transform.position;
            GameObject.FindWithTag("Player").transform.localEulerAngles = Vector3.zero;
            level3.SetActive(true);
        }
        if (GameManager.Instance.CurrentLevel == 4)
        {
            GameObject.FindWithTag("Player").transform.position = GameObject.Find("level4Pos").transform.position;
            level4.SetActive(true);
        }
        if (GameManager.Instance.CurrentLevel == 5)
        {
            level1.SetActive(true);
            level2.SetActive(true);
            level3.SetActive(true);
            level4.SetActive(true);
        }
        
        // Level 1 skips this; its info dialog is opened from stopHelp once the help screen is
        // dismissed.
        if (GameManager.Instance.CurrentLevel >= 2)
        {
            showInfoDialog();
        }
        if (ConsoliAds.Instance.admobBanner)
        {
            ConsoliAds.Instance.HideBanner();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Looks the click sound up by name on every call, so an object named mainmenu_button_click
    /// must exist in the scene.
    /// </summary>
    void buttonSound()
    {
        GameObject.Find("mainmenu_button_click").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Each press widens the offset by 20 degrees and tweens the camera to its current yaw plus the
    /// whole offset, so turns grow: 20, 40, 60 and so on. Trace: at angle 320 the test still passes
    /// and angle becomes 340; on the next press 340 fails, the direction flips and the camera turns
    /// by 340 again; the decreasing branch then runs down to -340 and flips back the same way.
    /// </summary>
    public void cameraBtn()
    {
        if(increaseAngle)
        {
            if (angle <= 320)
            {
                angle += 20f;
            }
            else
            {
                increaseAngle = false;
            }

            // The target is relative to the yaw at the moment of the press, reached over 1.5
            // seconds with linear easing.
            iTween.RotateTo(GameObject.FindWithTag("MainCamera"), iTween.Hash("y", GameObject.FindWithTag("MainCamera").transform.localEulerAngles.y + angle, "time", 1.5f, "easetype", iTween.EaseType.linear));
        }
        else
        {
            if (angle >= -320)
            {
                angle -= 20f;
            }
            else
            {
                increaseAngle = true;
            }

            iTween.RotateTo(GameObject.FindWithTag("MainCamera"), iTween.Hash("y", GameObject.FindWithTag("MainCamera").transform.localEulerAngles.y + angle, "time", 1.5f, "easetype", iTween.EaseType.linear));
        }
        buttonSound();
    }

    /// <summary>
    /// Disables the current level's page image (children named "1" to "5") before hiding the
    /// dialog, then restores the joystick.
    /// </summary>
    public void hideInfoDialog()
    {
        if(GameManager.Instance.CurrentLevel == 1)
        {
            infoDialog.transform.FindChild("" + 1).GetComponent<Image>().enabled = false;
        }
        if(GameManager.Instance.CurrentLevel == 2)
        {
            infoDialog.transform.FindChild("" + 2).GetComponent<Image>().enabled = false;
        }
        if(GameManager.Instance.CurrentLevel == 3)
        {
            infoDialog.transform.FindChild("" + 3).GetComponent<Image>().enabled = false;
        }
        if(GameManager.Instance.CurrentLevel == 4)
        {
            infoDialog.transform.FindChild("" + 4).GetComponent<Image>().enabled = false;
        }
        if(GameManager.Instance.CurrentLevel == 5)
        {
            infoDialog.transform.FindChild("" + 5).GetComponent<Image>().enabled = false;
        }
        infoDialog.SetActive(false);
        GameObject.Find("MobileJoystick").GetComponent<Image>().enabled = true;
        GameObject.Find("joyBg").GetComponent<Image>().enabled = true;
        buttonSound();
    }

    /// <summary>
    /// Mirror of hideInfoDialog: hides the joystick, opens the dialog and enables only the current
    /// level's page; for a level outside 1 to 5 it enables no page.
    /// </summary>
    public void showInfoDialog()
    {
        GameObject.Find("MobileJoystick").GetComponent<Image>().enabled = false;
        GameObject.Find("joyBg").GetComponent<Image>().enabled = false;
        infoDialog.SetActive(true);

        if (GameManager.Instance.CurrentLevel == 1)
        {
            infoDialog.transform.FindChild("" + 1).GetComponent<Image>().enabled = true;
        }
        if (GameManager.Instance.CurrentLevel == 2)
        {
            infoDialog.transform.FindChild("" + 2).GetComponent<Image>().enabled = true;
        }
        if (GameManager.Instance.CurrentLevel == 3)
        {
            infoDialog.transform.FindChild("" + 3).GetComponent<Image>().enabled = true;
        }
        if (GameManager.Instance.CurrentLevel == 4)
        {
            infoDialog.transform.FindChild("" + 4).GetComponent<Image>().enabled = true;
        }
        if (GameManager.Instance.CurrentLevel == 5)
        {
            infoDialog.transform.FindChild("" + 5).GetComponent<Image>().enabled = true;
        }
    }

    public void showHelpScreen()
    {
        GameObject.Find("MobileJoystick").GetComponent<Image>().enabled = false;
        GameObject.Find("joyBg").GetComponent<Image>().enabled = false;
        // Started by name so stopHelp can cancel it with StopCoroutine("showHelp"); Unity stops by
        // name only coroutines that were started by name.
        StartCoroutine("showHelp");
    }

    /// <summary>
    /// Reveals the five help images one at a time, each 0.5 seconds after the previous with a
    /// click, so the full sequence takes 2.5 seconds.
    /// </summary>
    IEnumerator showHelp()
    {
        helpObj.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        buttonSound();
        helpObj.transform.GetChild(0).GetComponent<Image>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        buttonSound();
        helpObj.transform.GetChild(1).GetComponent<Image>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        buttonSound();
        helpObj.transform.GetChild(2).GetComponent<Image>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        buttonSound();
        helpObj.transform.GetChild(3).GetComponent<Image>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        buttonSound();
        helpObj.transform.GetChild(4).GetComponent<Image>().enabled = true;
    }

    /// <summary>
    /// May be called mid-sequence: the coroutine is stopped first, so no pending image reappears
    /// after all five are hidden.
    /// </summary>
    public void stopHelp()
    {
        StopCoroutine("showHelp");
        helpObj.transform.GetChild(0).GetComponent<Image>().enabled = false;
        helpObj.transform.GetChild(1).GetComponent<Image>().enabled = false;
        helpObj.transform.GetChild(2).GetComponent<Image>().enabled = false;
        helpObj.transform.GetChild(3).GetComponent<Image>().enabled = false;
        helpObj.transform.GetChild(4).GetComponent<Image>().enabled = false;
        helpObj.SetActive(false);

        // Leaves the joystick hidden while the pause panel is open; ResumeBtn re-enables it.
        if (!GameManager.Instance.isPause)
        {
            GameObject.Find("MobileJoystick").GetComponent<Image>().enabled = true;
            GameObject.Find("joyBg").GetComponent<Image>().enabled = true;
        }
        // isStart is cleared here, so later dismissals of the help screen on level 1 do not reopen
        // the info dialog.
        if (GameManager.Instance.CurrentLevel == 1 && isStart)
        {
            isStart = false;
            showInfoDialog();
        }
           
        buttonSound();
    }

    /// <summary>
    /// Sets the shared pause flag that Attack checks. An ad is shown only when the remove-ads key
    /// is not stored as true.
    /// </summary>
    public void pauseBtn()
    {
        GameManager.Instance.isPause = true;
        pauseObj.SetActive(true);
        GameObject.Find("MobileJoystick").GetComponent<Image>().enabled = false;
        GameObject.Find("joyBg").GetComponent<Image>().enabled = false;
        buttonSound();
        if (!PlayerPrefsX.GetBool("dinoattack_remove_ads"))
        {
            ConsoliAds.Instance.ShowAd(2);
            ConsoliAds.Instance.LogScreen("Pause Screen");
        }
    }

    public void ResumeBtn()
    {
        GameManager.Instance.isPause = false;
        pauseObj.SetActive(false);
        GameObject.Find("MobileJoystick").GetComponent<Image>().enabled = true;
        GameObject.Find("joyBg").GetComponent<Image>().enabled = true;
        buttonSound();
    }

    /// <summary>
    /// Reloads the current scene so that Start rebuilds the level from GameManager state.
    /// </summary>
    public void replay()
    {
        GameManager.Instance.resetValues();
        buttonSound();
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Advances only to an unlocked level. After finishing level 2, showLevelComplete raises
    /// trackcounter to at least 3, so 3 &lt;= 3 and CurrentLevel becomes 3; if trackcounter were
    /// lower, the same level reloads.
    /// </summary>
    public void nextLevel()
    {
        GameManager.Instance.resetValues();
        int nextLevel = GameManager.Instance.CurrentLevel + 1;
        if (nextLevel <= PlayerPrefs.GetInt("trackcounter"))
        {
            GameManager.Instance.CurrentLevel++;
        }
        buttonSound();
        Application.LoadLevel(Application.loadedLevel);
    }

    public void menu()
    {
        GameManager.Instance.resetValues();
        buttonSound();
        // Loads the scene at build index 0.
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Runs only while playing and not already attacking. isAttack stays true until resetToIdle
    /// clears it 1.6 seconds later, so repeated taps during the bite are ignored. The view switches
    /// to the front camera for the bite.
    /// </summary>
    public void Attack()
    {
        if (!GameManager.Instance.isGameOver && !GameManager.Instance.isPause && !GameManager.Instance.isAttack)
        {
            GameManager.Instance.isAttack = true;
            GameObject.Find("FrontCamera").GetComponent<Camera>().enabled = true;
            GameObject.FindWithTag("MainCamera").GetComponent<Camera>().enabled = false;
            GameManager.Instance.isCaught = true;

            // Once mode makes the bite play a single time; resetToIdle restores the looping idle.
            player.transform.GetChild(0).gameObject.GetComponent<Animation>().wrapMode = WrapMode.Once;
            player.transform.GetChild(0).gameObject.GetComponent<Animation>().Play("bite");
            StartCoroutine(resetToIdle());
            // Integer Random.Range excludes the upper bound, so vox is 1 or 2, picking one of two
            // voice clips with equal chance.
            int vox = Random.Range(1, 3);
            if (vox == 1)
            {
                GameObject.Find("gameplay_dino_vox (1)").GetComponent<AudioSource>().Play();
            }
            else
            {
                GameObject.Find("gameplay_dino_vox (2)").GetComponent<AudioSource>().Play();
            }
        }
    }
    IEnumerator resetToIdle()
    {
        yield return new WaitForSeconds(1.6f);
        
        // Leaves the front camera on if the level ended during the bite, because the result panels
        // use it.
        if (!GameManager.Instance.isGameOver && !GameManager.Instance.isGameComplete)
        {
            GameObject.Find("FrontCamera").GetComponent<Camera>().enabled = false;
            GameObject.FindWithTag("MainCamera").GetComponent<Camera>().enabled = true;
        }
        GameManager.Instance.isCaught = false;
        GameManager.Instance.isAttack = false;
        player.transform.GetChild(0).gameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        player.transform.GetChild(0).gameObject.GetComponent<Animation>().Play("idle");
    }

    /// <summary>
    /// showLevelComplete and showLevelFail each refuse to run once the other has set its flag, so
    /// only one result panel can appear.
    /// </summary>
    public void showLevelComplete()
    {
        //To Stop Showing UI-Manager after Gameover.
        if (!GameManager.Instance.isGameOver)
        {
            levelComplete.SetActive(true);
            GameManager.Instance.isPause = true;
            GameManager.Instance.isGameComplete = true;

            GameObject.Find("FrontCamera").GetComponent<Camera>().enabled = true;
            GameObject.FindWithTag("MainCamera").GetComponent<Camera>().enabled = false;

            // Rewards exist for levels 1 to 6; for any other level, TaskReward keeps whatever text
            // it already had.
            if (GameManager.Instance.CurrentLevel == 1)
            {
                levelComplete.transform.GetChild(0).transform.FindChild("TaskReward").GetComponent<Text>().text = "" + GameManager.Instance.level1Reward;
            }
            if (GameManager.Instance.CurrentLevel == 2)
            {
                levelComplete.transform.GetChild(0).transform.FindChild("TaskReward").GetComponent<Text>().text = "" + GameManager.Instance.level2Reward;
            }
            if (GameManager.Instance.CurrentLevel == 3)
            {
                levelComplete.transform.GetChild(0).transform.FindChild("TaskReward").GetComponent<Text>().text = "" + GameManager.Instance.level3Reward;
            }
            if (GameManager.Instance.CurrentLevel == 4)
            {
                levelComplete.transform.GetChild(0).transform.FindChild("TaskReward").GetComponent<Text>().text = "" + GameManager.Instance.level4Reward;
            }
            if (GameManager.Instance.CurrentLevel == 5)
            {
                levelComplete.transform.GetChild(0).transform.FindChild("TaskReward").GetComponent<Text>().text = "" + GameManager.Instance.level5Reward;
            }
            if (GameManager.Instance.CurrentLevel == 6)
            {
                levelComplete.transform.GetChild(0).transform.FindChild("TaskReward").GetComponent<Text>().text = "" + GameManager.Instance.level6Reward;
            }
            // hurdlesMoney and total_coins are only displayed; this method does not add the reward
            // to the stored coins.
            levelComplete.transform.GetChild(0).transform.FindChild("HurdlePoint").GetComponent<Text>().text = "" + GameManager.Instance.hurdlesMoney;
            levelComplete.transform.GetChild(0).transform.FindChild("TotalCoins").GetComponent<Text>().text = "" + PlayerPrefs.GetInt("total_coins");

            GameObject.Find("MobileJoystick").GetComponent<Image>().enabled = false;
            GameObject.Find("joyBg").GetComponent<Image>().enabled = false;

            //Chcek Which level is unlocked..
            if (PlayerPrefs.GetInt("trackcounter") <= GameManager.Instance.CurrentLevel)
            {
                // Unlocks the next level. If trackcounter is 3 and level 3 is finished, it becomes
                // 4; if it is already 5, finishing level 3 leaves it at 5.
                PlayerPrefs.SetInt("trackcounter", GameManager.Instance.CurrentLevel + 1);
            }

            
        GameObject.Find("bgmusic").GetComponent<AudioSource>().Stop();
            GameObject.Find("gameplay_level_complete").GetComponent<AudioSource>().Play();
            if (!PlayerPrefsX.GetBool("dinoattack_remove_ads"))
            {
                ConsoliAds.Instance.ShowAd(4);
                ConsoliAds.Instance.LogScreen("Level Completed");
            }
        }
    }
    
    /// <summary>
    /// Sets isGameOver, which also blocks Attack and any later showLevelComplete.
    /// </summary>
    public void showLevelFail()
    {
        //To Stop Showing UI-Manager after Gameover.
        if (!GameManager.Instance.isGameComplete)
        {
            levelFail.SetActive(true);
            GameManager.Instance.isPause = true;
            GameManager.Instance.isGameOver = true;

            GameObject.Find("FrontCamera").GetComponent<Camera>().enabled = true;
            GameObject.FindWithTag("MainCamera").GetComponent<Camera>().enabled = false;

            // A failed level always shows a task reward of 0.
            levelFail.transform.GetChild(0).transform.FindChild("TaskReward").GetComponent<Text>().text = "" + 0;
            levelFail.transform.GetChild(0).transform.FindChild("HurdlePoint").GetComponent<Text>().text = "" + GameManager.Instance.hurdlesMoney;
            levelFail.transform.GetChild(0).transform.FindChild("TotalCoins").GetComponent<Text>().text = "" + PlayerPrefs.GetInt("total_coins");
            GameObject.Find("MobileJoystick").GetComponent<Image>().enabled = false;
            GameObject.Find("joyBg").GetComponent<Image>().enabled = false;
            GameObject.Find("FillBar").GetComponent<Image>().enabled = false;
            GameObject.Find("gameplay_level_fail").GetComponent<AudioSource>().Play();

            if (!PlayerPrefsX.GetBool("dinoattack_remove_ads")) {
                ConsoliAds.Instance.ShowAd(3);
                ConsoliAds.Instance.LogScreen("Mission Failed");
            }

        }
    }
}
