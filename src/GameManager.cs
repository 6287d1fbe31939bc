/*
 * Runs one level's HUD and end-of-level flow. Update shows the cursor on mouse movement and hides
 * it after a second of stillness, adds to the level timer once the player has started, and toggles
 * pause with the Pause button or Escape by setting Time.timeScale to 0 or 1. OnGUI reads the
 * shared LevelState flags to draw one of these: the pause overlay, the in-play pause button, or a
 * timed-out, failed or cleared screen whose message and buttons slide in from off screen. Time is
 * frozen while paused, so these animations step by myDeltaTime, which is taken from real time. On
 * the first frame of the cleared screen, LevelCompleted rates the run, saves the rating and best
 * time to PlayerPrefs and unlocks the next stage.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GUIStyle gstyle;
    public GUIStyle bstyle;

    public PlayerControl player;

    public Texture backgrounTexture;
    public Texture timeOutTexture;
    public Texture nextLevelButtonTexture;
    public Texture replayButtonTexture;
    public Texture exitButtonTexture;
    public Texture levelFailedTexture;
    public Texture levelClearedTexture;
    public Texture starTexture;
    public Texture pauseTexture;
    public Texture continueButtonTexture;
    public Texture pauseButtonTexture;
    private float starTextureSize;
    private float messageHeight;

    /// <summary>
    /// Square background whose side equals the screen height, centred horizontally. It is set once
    /// in Start, so it does not follow later resolution changes.
    /// </summary>
    private Rect backGroundRect;

    private Rect finalMsgRect;
    /// <summary>
    /// Current vertical positions of the sliding message and of the first button. All overlays
    /// share them, and they are reset to off screen whenever play is running, so each overlay
    /// slides in from the start.
    /// </summary>
    private float finalMsgRectHeight;
    private float finalMsgBtnHeight;

    /// <summary>
    /// Overlay opacity. It starts at 0.1 and rises by one seventh per real second, so it reaches 1
    /// after about 6.3 seconds.
    /// </summary>
    private float alpha;

    /// <summary>
    /// Number of silver_star objects found in Start, used as the full-star total in LevelCompleted.
    /// </summary>
    private int totalStars;

    /// <summary>
    /// Highest stage number. The cleared screen hides the next-level button when the parsed level
    /// number equals it.
    /// </summary>
    private const int totalLevels = 27;

    /// <summary>
    /// levelUpdated makes LevelCompleted run only once per scene load, because OnGUI runs many
    /// times while the cleared screen is shown. levelStatus keeps the rating it returned.
    /// </summary>
    private bool levelUpdated;
    private int levelStatus;

    private float buttonWidth;
    private float buttonHeight;

    /// <summary>
    /// lastTime, thisTime and myDeltaTime measure the real seconds between Update calls using
    /// realtimeSinceStartup, which keeps advancing while Time.timeScale is 0.
    /// </summary>
    private float lastTime;

    private float thisTime;

    private float myDeltaTime;

    /// <summary>
    /// Scaled game seconds since the player started. Time.deltaTime is 0 while paused, so pauses do
    /// not count.
    /// </summary>
    private float levelTime;

    private bool newLapRecord;

    /// <summary>
    /// Texts for the time line under the three-star rating. They are filled only when
    /// LevelCompleted handles a full-star run.
    /// </summary>
    private string lastBestTime;
    private string newStrTime;

    /// <summary>
    /// Uses Time.time, which stops while paused. A mouse move during pause therefore keeps the
    /// cursor visible until play resumes and another second passes.
    /// </summary>
    private float lastTimeMouseMoved;

    // Use this for initialization
    void Start()
    {
        lastTimeMouseMoved = 0.0f;
        Cursor.visible = false;

        gstyle.fontSize = FontAttributes.fontSize;
        bstyle.fontSize = FontAttributes.fontSize;

        GameObject[] silver_stars = GameObject.FindGameObjectsWithTag("silver_star");
        totalStars = silver_stars.Length;

        LevelState.Reset();

        backGroundRect = new Rect();
        // Integer division centres the square: on a 1920x1080 screen, x = (1920 - 1080) / 2 = 420
        // and the square is 1080 wide.
        backGroundRect.Set((Screen.width - Screen.height) / 2, 0, Screen.height, Screen.height);

        finalMsgRect = new Rect();
        // The message starts 200 pixels above the top edge and the buttons 200 below the bottom
        // edge; both then ease inward.
        finalMsgRectHeight = -200;
        finalMsgBtnHeight = Screen.height + 200;

        alpha = 0.1f;

        levelUpdated = false;
        levelStatus = 0;

        // Button height is an eighth of the screen minus 10, capped at the replay texture's native
        // height, and width keeps that texture's aspect. A 1080-high screen gives 125, and a
        // 300x100 texture then caps the height to 100 and sets the width to 300.
        buttonHeight = Screen.height / 8 - 10;
        buttonHeight = Mathf.Min(buttonHeight, replayButtonTexture.height);
        buttonWidth = replayButtonTexture.width * buttonHeight / replayButtonTexture.height;

        // The star size and message height follow the button height: twice it and 1.1 times it.
        starTextureSize = buttonHeight * 2.0f;
        messageHeight = buttonHeight * 1.1f;
        // Seeds the real-time clock so the first myDeltaTime covers one frame rather than the
        // whole time since startup.
        lastTime = Time.realtimeSinceStartup;

        levelTime = 0.0f;
        newLapRecord = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Any mouse movement shows the cursor; after more than one second without movement it is
        // hidden again.
        if (Mathf.Abs(Input.GetAxis("Mouse X")) > 0.0f || Mathf.Abs(Input.GetAxis("Mouse Y")) > 0.0f)
        {
            lastTimeMouseMoved = Time.time;
            Cursor.visible = true;
        }else if( Time.time - lastTimeMouseMoved > 1.0f)
        {
            Cursor.visible = false;
        }
        if(player.GetHasStarted())
        {
            levelTime += Time.deltaTime;
        }
        thisTime = Time.realtimeSinceStartup;
        myDeltaTime = thisTime - lastTime;
        lastTime = thisTime;
        // Toggles pause. Escape acts when the key is released, while the Pause button acts when it
        // is pressed.
        if (Input.GetButtonDown("Pause") || Input.GetKeyUp(KeyCode.Escape))
        {
            if (LevelState.pause)
            {
                LevelState.pause = false;
                Time.timeScale = 1.0f;
            }
            else
            {
                LevelState.pause = true;
                Time.timeScale = 0.0f;
            }
        }
    }

    /// <summary>
    /// OnGUI can run several times per frame, once per GUI event. The fades and slides therefore
    /// advance on each call, and every click check sees the same mouse-up within that frame.
    /// </summary>
    void OnGUI()
    {
        if (LevelState.pause)
        {
            GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
            // The fade is stepped after the drawing colour is set, so each call draws at the
            // previous opacity.
            alpha = Mathf.MoveTowards(alpha, 1.0f, myDeltaTime / 7.0f);
            GUI.DrawTexture(backGroundRect, backgrounTexture, ScaleMode.ScaleToFit, true);
            DrawLevelPaused();

        }
        else if (!LevelState.gameStoped)
        {
            // The pause button is a square in the bottom-left corner with a 10 pixel margin; GUI
            // coordinates have their origin at the top left.
            Rect buttonRect = new Rect(10, Screen.height - 10 - buttonHeight, buttonHeight, buttonHeight);
            GUI.DrawTexture(buttonRect, pauseButtonTexture, ScaleMode.ScaleToFit, true);
            if (buttonRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
            {
                LevelState.pause = true;
                Time.timeScale = 0.0f;
            }
            // While playing, the overlay state is held at its starting values so the next pause or
            // end screen fades and slides in from scratch.
            alpha = 0.1f;
            finalMsgRectHeight = -200;
            finalMsgBtnHeight = Screen.height + 200;
        }
        else
        {
            GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
            alpha = Mathf.MoveTowards(alpha, 1.0f, myDeltaTime / 7.0f);

            GUI.DrawTexture(backGroundRect, backgrounTexture, ScaleMode.ScaleToFit, true);
            // Time-out is checked first, so it takes precedence over both a loss and a win. The
            // last branch is reached only when gameWon is true.
            if (LevelState.gameTimeOut)
            {
                DrawTimeOutScreen();
            }
            else if (!LevelState.gameWon)
            {
                DrawLevelLost();
            }
            else if (LevelState.gameWon)
            {
                // Saves and rates the run only once, then reuses levelStatus on later calls.
                if (!levelUpdated)
                {
                    levelStatus = LevelCompleted();
                    levelUpdated = true;
                }
                DrawLevelCleared(levelStatus);
            }
        }
    }

    private void DrawTimeOutScreen()
    {
        // Message width is scaled so the height equals messageHeight while keeping the texture's
        // aspect, and the message is centred horizontally.
        finalMsgRect.Set((Screen.width - timeOutTexture.width * messageHeight / timeOutTexture.height) / 2.0f, finalMsgRectHeight, timeOutTexture.width * messageHeight / timeOutTexture.height, messageHeight);
        // Lerp with t = myDeltaTime * 4 closes that share of the remaining gap on each call. At 60
        // fps this is about 6.7 percent, easing toward a stop 10 pixels above the screen middle.
        finalMsgRectHeight = Mathf.Lerp(finalMsgRectHeight, Screen.height / 2 - messageHeight - 10.0f, myDeltaTime * 4.0f);
        GUI.DrawTexture(finalMsgRect, timeOutTexture, ScaleMode.StretchToFill, true);

        finalMsgRect.Set((Screen.width - buttonWidth) / 2.0f, finalMsgBtnHeight, buttonWidth, buttonHeight);
        // The first button eases toward the screen middle. The buttons below it are placed from
        // this value, so they move together.
        finalMsgBtnHeight = Mathf.Lerp(finalMsgBtnHeight, Screen.height / 2, myDeltaTime * 4.0f);
        GUI.DrawTexture(finalMsgRect, replayButtonTexture, ScaleMode.StretchToFill, true);
        if (finalMsgRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
        {
            // Resets shared state before reloading the current scene.
            LevelState.Reset();
            Application.LoadLevel(Application.loadedLevel);
        }

        // The second button sits one button height plus 10 pixels below the first.
        finalMsgRect.Set((Screen.width - buttonWidth) / 2.0f, finalMsgBtnHeight + buttonHeight + 10.0f, buttonWidth, buttonHeight);
        GUI.DrawTexture(finalMsgRect, exitButtonTexture, ScaleMode.StretchToFill, true);
        if (finalMsgRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
        {
            LevelState.Reset();
            Application.LoadLevel("MainMenu");
        }
    }

    /// <summary>
    /// Same layout and buttons as the time-out screen, but with the failed message.
    /// </summary>
    private void DrawLevelLost()
    {
        finalMsgRect.Set((Screen.width - levelFailedTexture.width * messageHeight / levelFailedTexture.height) / 2.0f, finalMsgRectHeight, levelFailedTexture.width * messageHeight / levelFailedTexture.height, messageHeight);
        finalMsgRectHeight = Mathf.Lerp(finalMsgRectHeight, Screen.height / 2 - messageHeight - 10.0f, myDeltaTime * 4.0f);
        GUI.DrawTexture(finalMsgRect, levelFailedTexture, ScaleMode.StretchToFill, true);

        finalMsgRect.Set((Screen.width - buttonWidth) / 2.0f, finalMsgBtnHeight, buttonWidth, buttonHeight);
        finalMsgBtnHeight = Mathf.Lerp(finalMsgBtnHeight, Screen.height / 2, myDeltaTime * 4.0f);
        GUI.DrawTexture(finalMsgRect, replayButtonTexture, ScaleMode.StretchToFill, true);
        if (finalMsgRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
        {
            LevelState.Reset();
            Application.LoadLevel(Application.loadedLevel);
        }

        finalMsgRect.Set((Screen.width - buttonWidth) / 2.0f, finalMsgBtnHeight + buttonHeight + 10.0f, buttonWidth, buttonHeight);
        GUI.DrawTexture(finalMsgRect, exitButtonTexture, ScaleMode.StretchToFill, true);
        if (finalMsgRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
        {
            LevelState.Reset();
            Application.LoadLevel("MainMenu");
        }
    }

    private void DrawLevelCleared(int wonStatus)
    {
        DrawWonStars(wonStatus);

        // The level number is the second space-separated word of the scene name, so "Stage 5"
        // gives 5. A name without a space, or with a non-number there, throws.
        int levelNum = int.Parse(Application.loadedLevelName.Split(' ')[1]);
        
        finalMsgRect.Set((Screen.width - levelClearedTexture.width * messageHeight / levelClearedTexture.height) / 2.0f, finalMsgRectHeight, levelClearedTexture.width * messageHeight / levelClearedTexture.height, messageHeight);
        finalMsgRectHeight = Mathf.Lerp(finalMsgRectHeight, Screen.height / 2 - messageHeight - 10.0f, myDeltaTime * 4.0f);
        GUI.DrawTexture(finalMsgRect, levelClearedTexture, ScaleMode.StretchToFill, true);


        finalMsgRect.Set((Screen.width - buttonWidth) / 2.0f, finalMsgBtnHeight, buttonWidth, buttonHeight);
        finalMsgBtnHeight = Mathf.Lerp(finalMsgBtnHeight, Screen.height / 2, myDeltaTime * 4.0f);
        // On the final stage the next-level slot stays empty, and replay and exit keep their lower
        // positions.
        if (levelNum != totalLevels)
        {
            GUI.DrawTexture(finalMsgRect, nextLevelButtonTexture, ScaleMode.StretchToFill, true);
            if (finalMsgRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
            {
                GoToNextLevel(levelNum);
            }
        }

        finalMsgRect.Set((Screen.width - buttonWidth) / 2.0f, finalMsgBtnHeight + buttonHeight + 10.0f, buttonWidth, buttonHeight);
        GUI.DrawTexture(finalMsgRect, replayButtonTexture, ScaleMode.StretchToFill, true);
        if (finalMsgRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
        {
            LevelState.Reset();
            Application.LoadLevel(Application.loadedLevel);
        }

        finalMsgRect.Set((Screen.width - buttonWidth) / 2.0f, finalMsgBtnHeight + 2 * (buttonHeight + 10.0f), buttonWidth, buttonHeight);
        GUI.DrawTexture(finalMsgRect, exitButtonTexture, ScaleMode.StretchToFill, true);
        if (finalMsgRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
        {
            LevelState.Reset();
            Application.LoadLevel("MainMenu");
        }
    }

    /// <summary>
    /// Pause screen: the message is drawn at the texture's native size, followed by continue,
    /// replay and exit buttons.
    /// </summary>
    private void DrawLevelPaused()
    {

        finalMsgRect.Set((Screen.width - pauseTexture.width) / 2, finalMsgRectHeight, pauseTexture.width, pauseTexture.height);
        finalMsgRectHeight = Mathf.Lerp(finalMsgRectHeight, Screen.height / 2 - pauseTexture.height - 10.0f, myDeltaTime * 4.0f);
        GUI.DrawTexture(finalMsgRect, pauseTexture, ScaleMode.StretchToFill, true);



        finalMsgRect.Set((Screen.width - buttonWidth) / 2.0f, finalMsgBtnHeight, buttonWidth, buttonHeight);
        finalMsgBtnHeight = Mathf.Lerp(finalMsgBtnHeight, Screen.height / 2, myDeltaTime * 4.0f);

        GUI.DrawTexture(finalMsgRect, continueButtonTexture, ScaleMode.StretchToFill, true);
        if (finalMsgRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
        {
            LevelState.pause = false;
            // Clearing the pause flag and restoring timeScale together resume play.
            Time.timeScale = 1.0f;
        }



        finalMsgRect.Set((Screen.width - buttonWidth) / 2.0f, finalMsgBtnHeight + buttonHeight + 10.0f, buttonWidth, buttonHeight);
        GUI.DrawTexture(finalMsgRect, replayButtonTexture, ScaleMode.StretchToFill, true);
        if (finalMsgRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
        {
            // Time.timeScale is a global setting that survives scene loads, so it is restored to 1
            // before leaving a paused level.
            Time.timeScale = 1.0f;
            LevelState.Reset();
            Application.LoadLevel(Application.loadedLevel);
        }

        finalMsgRect.Set((Screen.width - buttonWidth) / 2.0f, finalMsgBtnHeight + 2 * (buttonHeight + 10.0f), buttonWidth, buttonHeight);
        GUI.DrawTexture(finalMsgRect, exitButtonTexture, ScaleMode.StretchToFill, true);
        if (finalMsgRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
        {
            Time.timeScale = 1.0f;
            LevelState.Reset();
            Application.LoadLevel("MainMenu");
        }
    }

    /// <summary>
    /// Rates the run as 2 when every star is collected, 1 for at least 75 percent and 0 otherwise.
    /// With 8 stars, collecting 8 gives 2, 6 or 7 give 1, and 5 gives 0.
    /// </summary>
    private int LevelCompleted()
    {
        int wonState = 0;
        if (player.GetStarCounter() == totalStars)
        {
            wonState = 2;
        }
        else if (player.GetStarCounter() >= totalStars * (0.75f))
        {
            wonState = 1;
        }
        // Progress is stored under the scene name, with "_hard" added in hard mode, so the two
        // modes keep separate records.
        string levelName = Application.loadedLevelName;

        if (LevelState.isHard)
        {
            levelName += "_hard";
        }
        // A missing key reads as -1, below any rating, so a first clear always writes. Because of
        // <=, an equal rating also rewrites the record and re-checks the time.
        int currentState = PlayerPrefs.GetInt(levelName, -1);
        if (currentState <= wonState)
        {
            PlayerPrefs.SetInt(levelName, wonState);
            
            // If all star then save the time
            if (wonState == 2)
            {
                
                // With no saved time the fallback 80000 is returned, so any first full-star time
                // is recorded as the best.
                float prevTime = PlayerPrefs.GetFloat(levelName + "_time", 80000.0f);
                // Times are compared and stored in whole seconds.
                float newTime = Mathf.Floor(levelTime);
                
                if (newTime < prevTime)
                {
                    PlayerPrefs.SetFloat(levelName + "_time", newTime);
                    lastBestTime = "New Best Time";
                    newLapRecord = true;
                }
                else
                {
                    // Minutes and seconds are shown without zero padding, so 125 seconds appears
                    // as 2:5.
                    string prevStrMin = "" + (int)(prevTime / 60);
                    string prevStrSec = "" + ((int)prevTime % 60);
                    lastBestTime = "Best Time " + prevStrMin + ":" + prevStrSec;
                }

                string newStrMin = "" + (int)(newTime / 60);
                string newStrSec = "" + ((int)newTime % 60);
                newStrTime = newStrMin + ":" + newStrSec;
            }
            
            PlayerPrefs.Save();
        }

        UnlockAchivement(wonState);

        // The next stage is unlocked on every clear, whatever the rating and whether or not the
        // record was replaced.
        ActivateNextLevel();

        return wonState;
    }

    private void UnlockAchivement(int currentWonState)
    {
    }

    /// <summary>
    /// Builds the next stage's key, so "Stage 5" becomes "Stage 6" or "Stage 6_hard". A missing key
    /// reads as -2 and is set to -1, which LevelCompleted treats as below any rating. Existing
    /// values are left alone, so saved ratings are kept.
    /// </summary>
    private void ActivateNextLevel()
    {
        int levelNum = int.Parse(Application.loadedLevelName.Split(' ')[1]) + 1;

        string levelToActivate = "Stage " + levelNum;

        if (LevelState.isHard)
        {
            levelToActivate += "_hard";
        }
        int currentState = PlayerPrefs.GetInt(levelToActivate, -2);

        if (currentState == -2)
        {
            PlayerPrefs.SetInt(levelToActivate, -1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Stars sit in a row whose bottom edge is 10 pixels above the message's resting top. Ratings
    /// 0, 1 and 2 draw one, two and three stars.
    /// </summary>
    private void DrawWonStars(int wonStatus)
    {
        Rect texRect = new Rect();

        if (wonStatus == 0)
        {
            texRect.Set((Screen.width - starTextureSize) / 2.0f, Screen.height / 2 - messageHeight - 20 - starTextureSize, starTextureSize, starTextureSize);
            GUI.DrawTexture(texRect, starTexture, ScaleMode.StretchToFill, true);
        }
        else if (wonStatus == 1)
        {
            // Draw Two Stars
            texRect.Set(Screen.width / 2 - starTextureSize - 5.0f, Screen.height / 2 - messageHeight - 20 - starTextureSize, starTextureSize, starTextureSize);
            GUI.DrawTexture(texRect, starTexture, ScaleMode.StretchToFill, true);

            // The two stars leave a 10 pixel gap centred on the screen middle: the left one ends 5
            // pixels left of it and the right one starts 5 pixels right of it.
            texRect.Set(Screen.width / 2 + 5, Screen.height / 2 - messageHeight - 20 - starTextureSize, starTextureSize, starTextureSize);
            GUI.DrawTexture(texRect, starTexture, ScaleMode.StretchToFill, true);
        }
        else
        {
            // Draw three stars
            texRect.Set(Screen.width / 2 - 10 - (starTextureSize / 2.0f) - starTextureSize, Screen.height / 2 - messageHeight - 20 - starTextureSize, starTextureSize, starTextureSize);
            GUI.DrawTexture(texRect, starTexture, ScaleMode.StretchToFill, true);

            // Three stars with 10 pixel gaps: the middle one is centred, the left one ends 10
            // pixels before its left edge, and the right one starts 10 pixels after its right
            // edge.
            texRect.Set((Screen.width - starTextureSize) / 2.0f, Screen.height / 2 - messageHeight - 20 - starTextureSize, starTextureSize, starTextureSize);
            GUI.DrawTexture(texRect, starTexture, ScaleMode.StretchToFill, true);

            texRect.Set(Screen.width / 2 + 10 + (starTextureSize / 2.0f), Screen.height / 2 - messageHeight - 20 - starTextureSize, starTextureSize, starTextureSize);
            GUI.DrawTexture(texRect, starTexture, ScaleMode.StretchToFill, true);

            // Full-width strip over the bottom 200 pixels, for the run's time and best-time text.
            texRect.Set(10, Screen.height - 200, Screen.width - 20, 200);

            // The same text is drawn twice, with gstyle on top of bstyle.
            GUI.Label(texRect, "Time " + newStrTime + " " + lastBestTime, bstyle);
            GUI.Label(texRect, "Time " + newStrTime + " " + lastBestTime, gstyle);
        }
    }

    /// <summary>
    /// Passes the next scene name through a static field, then loads the scene named LoadLevel.
    /// </summary>
    private void GoToNextLevel(int currentLevelNum)
    {
        NextLevelHolder.nextLevelname = "Stage " + (currentLevelNum + 1);
        Application.LoadLevel("LoadLevel");
    }
}
