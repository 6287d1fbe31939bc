/*
 * Draws a Unity immediate-mode start menu and its sub-menus (difficulty, stage select, options,
 * about, achievements and leaderboards), reading saved progress and settings from PlayerPrefs.
 * Start sizes buttons from the screen height, builds per-difficulty maps from stage name to button
 * texture and best time, and loads options. OnGUI then draws the title and, based on state, one
 * active menu, while neighbouring menus are drawn inactive so they stay visible during slides.
 * Every menu is placed relative to mainMenuYOffset, which eases toward a target moved one screen
 * height per menu step, so going deeper slides content down and cancelling slides it back up.
 * Clicks are found by hit-testing each drawn rectangle against the mouse on the frame the left
 * button is released, with eventConsumed and lastTime keeping one release from triggering more
 * than one button.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {

	#region prefered custom fields
	public GUIStyle gstyle;
	public GUIStyle bstyle;
	public Texture2D mouseCursor;
	public Texture title;
	public Texture playButton;
	public Texture rateMeButton;
	public Texture optionButton;
	public Texture aboutButton;
	public Texture helpButton;
	public Texture moreAppsButton;
	public Texture removeAdsButton;
	public Texture fbButton;
	public Texture nextButton;
	public Texture prevButton;
	public Texture cancelButton;
	public Texture availableLevelButton;
	public Texture lockedLevelButton;
	public Texture oneStarLevelButton;
	public Texture twoStarsleLevelButton;
	public Texture threeStarsleLevelButton;
	public Texture normalButton;
	public Texture hardButton;
	public Texture tutorialButton;
	public Texture googlePlayButton;
	public Texture achivementsButton;
	public Texture leaderboardsButton;
	public Texture soundOnButton;
	public Texture soundOffButton;
	public Texture treesOnButton;
	public Texture treesOffButton;
	public Texture plantsOnButton;
	public Texture plantsOffButton;
	public Texture statuesOnButton;
	public Texture statuesOffButton;
	public Texture graphicsFastButton;
	public Texture graphicsGoodButton;
	public Texture graphicsBestButton;
	public Texture accelInputButton;
	public Texture virtualPadButton;
	public Texture gamepadButton;
	public Texture visitSiteButton;
	public Texture aboutTextTexture;
	#endregion

	#region internal fields
	/// <summary>
	/// Which menu takes input; OnGUI also uses it to choose which other menus to draw inactive
	/// behind it.
	/// </summary>
	private enum MenuState {
		mainMenu,
		optionMenu,
		aboutMenu,
		playMenu,
		difficultyMenu,
		googlePlayMenu
	}
	
	/// <summary>
	/// Shared signature of the Draw*Menu methods; DrawCancelButton stores the menu being left in
	/// ThePrevMenu so that, back in mainMenu state, OnGUI keeps drawing it inactive while it slides
	/// off screen.
	/// </summary>
	private delegate void PrevMenu (bool isActive);
	private PrevMenu ThePrevMenu;

	private MenuState state;
	/// <summary>
	/// Each world is a 3x3 grid, so three worlds hold the 27 stages whose keys Start builds.
	/// </summary>
	private const int numOfWorlds = 3;

	private float buttonWidth;
	private float buttonHeight;

	private float squareButtonWidth;
	private float squareButtonHeight;

	/// <summary>
	/// mainMenuYOffset is the current vertical slide position and mainMenuTargetYOffset where it is
	/// heading: 0 shows the main menu, Screen.height a first-level sub-menu and 2*Screen.height the
	/// stage select.
	/// </summary>
	private float mainMenuYOffset;
	private float mainMenuTargetYOffset;

	/// <summary>
	/// Horizontal slide of the stage grids, easing toward -playMenuWorldIndex*Screen.width, so
	/// index 1 brings the second world to the screen centre.
	/// </summary>
	private float playMenuXOffset;
	private float playMenuTargetXOffset;
	private int playMenuWorldIndex;

	/// <summary>
	/// Set when a button handles a click and cleared in LateUpdate; OnGUI passes its negation as
	/// isActive, so after a click changes state the newly active menu ignores that same release in
	/// the frame's later OnGUI passes.
	/// </summary>
	private bool eventConsumed;

	/// <summary>
	/// Keyed "Stage 1" to "Stage 27"; the time maps hold entries only for three-star stages, the
	/// only case in which DrawPlayMenu reads them.
	/// </summary>
	private Dictionary<string,Texture> levelTexturesHard;
	private Dictionary<string,Texture> levelTexturesEasy;
	private Dictionary<string,float> levelTimeRecordsHard;
	private Dictionary<string,float> levelTimeRecordsEasy;
	
	private const string fbUrl = "https://www.facebook.com/examplegamesstudio";
	private const string helpUrl = "http://examplegamesstudio.example/p/star.html";
	private const string webSite = "http://examplegamesstudio.example";

	/// <summary>
	/// Settings keyed sound, trees, plants, statues, graphics and input, mirrored in PlayerPrefs
	/// under the same keys.
	/// </summary>
	private Dictionary<string,int> options;
	
	/// <summary>
	/// oldColor is GUI.color as found at Start and is used for the title; newColor is that colour
	/// with alpha forced to 1, used for the menus.
	/// </summary>
	private Color oldColor;
	private Color newColor;
	
	private bool isConnected;
	private bool isExecuted;

	/// <summary>
	/// Time.time of the last handled click; buttons require some time to have passed since it, 0.5
	/// s for play and 0.01 s for most others.
	/// </summary>
	private float lastTime;
	#endregion

	#region unity methods
	// Use this for initialization
	void Start () {

		// Hotspot at the texture's top-left corner.
		Cursor.SetCursor(mouseCursor, Vector2.zero, CursorMode.Auto);

		state = MenuState.mainMenu;

		// Screen.height / 8 is integer division: at 720 px it gives 90, so buttons are 80 px tall
		// unless the play texture is shorter.
		buttonHeight = (Screen.height / 8) - 10;
		buttonHeight = Mathf.Min(buttonHeight, playButton.height);
		// Width keeps the play texture's aspect ratio and the font scales by the same factor: a
		// 400x100 texture at 80 px height gives a 320 px wide button, and a font size of 40
		// becomes 32.
		buttonWidth = (playButton.width * buttonHeight) / playButton.height;
		int fontSize = (int) ( gstyle.fontSize * buttonHeight / playButton.height );
		gstyle.fontSize = fontSize;
		FontAttributes.fontSize = fontSize;
		bstyle.fontSize = fontSize;
		FontAttributes.bFontSize = fontSize;
		squareButtonWidth = squareButtonHeight = buttonHeight;
		FontAttributes.sqareBUttonWidth = squareButtonWidth;
		

		// Starts half a screen below the target, so the main menu slides up into place when the
		// scene opens.
		ResetMainMenuYOffset();
		ThePrevMenu = null;
		
		playMenuXOffset = 0;
		playMenuWorldIndex = 0;
		
		eventConsumed = false;
		
		levelTexturesEasy = new Dictionary<string, Texture>();
		levelTimeRecordsEasy = new Dictionary<string, float>();
		
		// Reads saved progress for the 27 stages; the texture chosen per stage later decides both
		// how its button looks and whether it can be clicked.
		for (int i=0; i<27; i++) {
			string levelName = "Stage " + (i+1);
			Texture tex = GetLevelAvailabilityTexture(levelName);
			levelTexturesEasy.Add(levelName, tex);
			
			if(tex==threeStarsleLevelButton)
			{
				// A missing time key reads as 0.
				levelTimeRecordsEasy.Add(levelName, PlayerPrefs.GetFloat(levelName + "_time") );
			}
		}
		
		// Stage 1 is always playable, even with no saved progress.
		if (levelTexturesEasy["Stage 1"] == lockedLevelButton) {
			levelTexturesEasy["Stage 1"] = availableLevelButton;
		}
		
		
						

		levelTexturesHard = new Dictionary<string, Texture>();
		levelTimeRecordsHard = new Dictionary<string, float>();
		
		// Same pass for hard mode, whose progress and times are stored under keys with a _hard
		// suffix, e.g. "Stage 4_hard" and "Stage 4_hard_time".
		for (int i=0; i<27; i++) {
			string levelName = "Stage " + (i+1);
			Texture tex = GetLevelAvailabilityTexture(levelName, true);
			levelTexturesHard.Add(levelName, tex);
			
			if(tex==threeStarsleLevelButton)
			{
				levelTimeRecordsHard.Add(levelName, PlayerPrefs.GetFloat(levelName + "_hard_time") );
			}
		}
		
		if (levelTexturesHard["Stage 1"] == lockedLevelButton) {
			levelTexturesHard["Stage 1"] = availableLevelButton;
		}

		options = new Dictionary<string, int>();
		// LoadOptions uses Dictionary.Add, so it must run once on a fresh dictionary; a second
		// call would throw on the duplicate keys.
		LoadOptions();
						
		newColor = oldColor = GUI.color;
		newColor.a = 1;
	}

	/// <summary>
	/// Missing keys default to 1 except input, which defaults to 0. With sound off the listener
	/// volume is zeroed; otherwise the AudioSource on this object starts playing, so the object
	/// needs one.
	/// </summary>
	void LoadOptions() {
		options.Add("sound", PlayerPrefs.GetInt("sound", 1));
		if(options["sound"] == 0) {
			AudioListener.volume = 0;
		} else {
			GetComponent<AudioSource>().Play();
		}
		options.Add("trees", PlayerPrefs.GetInt("trees", 1));
		options.Add("plants", PlayerPrefs.GetInt("plants", 1));
		options.Add("statues", PlayerPrefs.GetInt("statues", 1));
		options.Add("graphics", PlayerPrefs.GetInt("graphics", 1));
		options.Add("input", PlayerPrefs.GetInt("input", 0));
		// The graphics option is used directly as a QualitySettings level index.
		QualitySettings.SetQualityLevel(options["graphics"]);
	}

	private void ResetMainMenuYOffset() {

		mainMenuYOffset = Screen.height/2;
		mainMenuTargetYOffset = 0;

	}

	/// <summary>
	/// Each step down moves the target one screen height; difficulty and then stage select take two
	/// steps, which is why the stage select is laid out around 2*Screen.height.
	/// </summary>
	private void sendMainMenuDown() {
		
		mainMenuTargetYOffset += Screen.height;
		
	}

	private void sendMainMenuUp() {
		
		mainMenuTargetYOffset -= Screen.height;
		
	}
	
	// Update is called once per frame
	void Update () {

		// Escape quits from any menu state.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	
	}

	void LateUpdate() {

		// Cleared here, before the frame's OnGUI passes, so each new frame's mouse release can be
		// handled once.
		eventConsumed = false;

	}
	
	// Draws the different menus according to the menu state
	void OnGUI () {
	
		GUI.color = oldColor;
		
		//draw the app title
		
		Rect r = new Rect ();
		float f;
		// Square title two thirds of the screen high; its top always lands at 0, since H/2 -
		// 3*(H/1.5)/4 = 0, e.g. a 480 px square at the top of a 720 px screen.
		f = (Screen.height/1.5f);
		r.Set (Screen.width/2-f/2, Screen.height/2-(3*f/4), f, f);
		GUI.DrawTexture (r, title, ScaleMode.StretchToFill, true);
		
		GUI.color = newColor;
		// Only the menu for the current state gets input, and only if no click was handled earlier
		// this frame; the others are drawn inactive because they can still be on screen while
		// sliding.
		switch(state) {
		case MenuState.mainMenu:
			DrawMainMenu( !eventConsumed );
			// After a cancel this keeps the menu just left visible as it slides up out of view.
			if( ThePrevMenu!=null ) ThePrevMenu(false);
			break;
		case MenuState.difficultyMenu:
			DrawMainMenu(false);
			DrawDifficultyMenu(!eventConsumed);
			DrawPlayMenu(false);
			break;
		case MenuState.playMenu:
			DrawMainMenu(false);
			DrawDifficultyMenu(false);
			DrawPlayMenu(!eventConsumed);
			break;
		case MenuState.optionMenu:
			DrawMainMenu(false);
			DrawOptionsMenu(!eventConsumed);
			break;
		case MenuState.aboutMenu:
			DrawMainMenu(false);
			DrawAboutMenu(!eventConsumed);
			break;
		
		case MenuState.googlePlayMenu:
			DrawMainMenu(false);
			DrawGooglePlayMenu(!eventConsumed);
			break;
		}
	}

	// Draws the main menu of the game
	private void DrawMainMenu (bool isActive) {

		// Speed of Screen.height per second, so a one-screen slide takes one second. OnGUI runs
		// several times a frame, so the offset moves only in the repaint pass.
		if(Event.current.type == EventType.Repaint) mainMenuYOffset = Mathf.MoveTowards(mainMenuYOffset, mainMenuTargetYOffset, Time.deltaTime*Screen.height);
		
		// Get the dimensions of the play button
		Rect r = new Rect ();
		float offset = 40;
		// Two columns meet 40 px either side of the centre; the first row starts at the vertical
		// middle when mainMenuYOffset is 0.
		r.Set(Screen.width/2 - offset - buttonWidth, mainMenuYOffset+ Screen.height/2, buttonWidth, buttonHeight);
		GUI.DrawTexture(r, playButton, ScaleMode.StretchToFill, true);
		
		
		// Decide if the play button has been clicked
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.5f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			sendMainMenuDown();
			state = MenuState.difficultyMenu;
		}
		
		r.Set(Screen.width/2 + offset, mainMenuYOffset + Screen.height/2 , buttonWidth, buttonHeight);
		GUI.DrawTexture(r, optionButton, ScaleMode.StretchToFill, true);
		
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			state = MenuState.optionMenu;
			sendMainMenuDown();
		}
		
		// Second row, 10 px below the first.
		r.Set(Screen.width/2 - offset - buttonWidth, mainMenuYOffset + Screen.height/2 + 10 + buttonHeight, buttonWidth, buttonHeight);
		GUI.DrawTexture(r, helpButton, ScaleMode.StretchToFill, true);
		
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			Application.OpenURL(helpUrl);
		}
		
		r.Set(Screen.width/2 + offset, mainMenuYOffset + Screen.height/2 + 10 + buttonHeight, buttonWidth, buttonHeight);
		GUI.DrawTexture(r, aboutButton, ScaleMode.StretchToFill, true);
		
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			sendMainMenuDown();
			state = MenuState.aboutMenu;
		}
		

		// Right-edge column: this button sits one slot above the quit button, each with a 10 px
		// margin.
		r.Set(Screen.width - squareButtonWidth - 10, mainMenuYOffset+ Screen.height - 2*(10+squareButtonHeight), squareButtonWidth, squareButtonHeight);
		GUI.DrawTexture(r, fbButton, ScaleMode.StretchToFill, true);
		
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			Application.OpenURL(fbUrl);
		}

		r.Set(Screen.width - squareButtonWidth - 10, mainMenuYOffset + Screen.height - 10 - squareButtonHeight, squareButtonWidth, squareButtonHeight);
		GUI.DrawTexture(r, cancelButton, ScaleMode.StretchToFill, true);
		
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			Application.Quit();
		}

		// Mirrors the quit button in the bottom left corner.
		r.Set(10, mainMenuYOffset + Screen.height - 10 - squareButtonHeight, squareButtonWidth, squareButtonHeight);
		GUI.DrawTexture(r, googlePlayButton, ScaleMode.StretchToFill, true);
		
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			sendMainMenuDown();
			state = MenuState.googlePlayMenu;
		}

	}
	
	
	
	
	/// <summary>
	/// Two buttons, one ending 5 px above and one starting 5 px below the screen middle once
	/// mainMenuYOffset reaches Screen.height; each opens Unity's Social platform UI.
	/// </summary>
	private void DrawGooglePlayMenu(bool isActive) {
		
		DrawCancelButton(ref isActive, delegate (bool ISACTIVE) { DrawGooglePlayMenu(ISACTIVE); } );
		
		Rect r = new Rect();
		
		r.Set(Screen.width/2 - buttonWidth/2, mainMenuYOffset - Screen.height/2 - 5 - buttonHeight, buttonWidth, buttonHeight);
		GUI.DrawTexture(r, achivementsButton , ScaleMode.StretchToFill, true);
		
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			Social.ShowAchievementsUI();
		}
		
		
		r.Set(Screen.width/2 - buttonWidth/2, mainMenuYOffset - Screen.height/2 + 5, buttonWidth, buttonHeight);
		GUI.DrawTexture(r, leaderboardsButton , ScaleMode.StretchToFill, true);
		
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			Social.ShowLeaderboardUI();
		}
		
	}
	
	/// <summary>
	/// Lays out three 3x3 grids of stage buttons side by side, one screen width apart, and slides
	/// between them horizontally. Its cancel button returns to the difficulty menu and is lifted by
	/// an extra screen height because this menu sits two steps down.
	/// </summary>
	private void DrawPlayMenu (bool isActive) {

		DrawCancelButton(ref isActive, delegate (bool ISACTIVE) { DrawPlayMenu(ISACTIVE); } , Screen.height, MenuState.difficultyMenu );
		
		Rect r = new Rect();
		
		// Tiles are 1.5/8 of the screen height: at 720 px w is 135 and the panel 3*135+20 = 425 px
		// wide.
		float w = 1.5f*Screen.height/8;
		
		float panelWidth = 3*w + 20;
		
		// With mainMenuYOffset at its target of 2*Screen.height this reduces to Screen.height/2 -
		// panelWidth/2, centring the grid vertically.
		float panelY = mainMenuYOffset - panelWidth/2 - Screen.height/2 - Screen.height;
		
		float panelX = (Screen.width - panelWidth)/2;
		
		int index = 1;
		
		Dictionary<string,Texture> levelTex = levelTexturesEasy;
		Dictionary<string,float> levelTimeRec = levelTimeRecordsEasy;
		
		// LevelState.isHard is set by the difficulty menu just before switching here.
		if(LevelState.isHard) {
			levelTex = levelTexturesHard;
			levelTimeRec = levelTimeRecordsHard;
		}
		
		for (int WORLD = 0; WORLD<numOfWorlds; WORLD++) {
			
			for (int i=0; i<3; i++) {
				for (int j=0; j<3; j++) {
					string levelIndex = "Stage " + index;
					// index counts 1 to 27 across all worlds, so world 1 shows stages 10 to 18.
					r.Set(playMenuXOffset + panelX + WORLD*Screen.width + j*(w+10), panelY + i*(w+10), w, w);
					Texture t = levelTex[levelIndex];
					GUI.DrawTexture(r, t, ScaleMode.StretchToFill, true);
					
					bstyle.alignment = TextAnchor.UpperCenter;
					gstyle.alignment = TextAnchor.UpperCenter;
					// Each text is drawn with bstyle and then with gstyle over it in the same
					// rect, with both styles' alignment set per label.
					GUI.Label(r, "" + index, bstyle);
					GUI.Label(r, "" + index, gstyle);
					
					if(t==threeStarsleLevelButton) {
						// The key exists here because Start stores a time for every three-star
						// stage. Seconds are truncated and not zero-padded: 125.7 gives "2:5".
						float time = levelTimeRec[levelIndex];
						string mins = (int)(time/60) + "";
						string secs = ((int)time % 60) + "";
						
						bstyle.alignment = TextAnchor.LowerCenter;
						gstyle.alignment = TextAnchor.LowerCenter;
						GUI.Label(r, mins + ":" +secs, bstyle);
						GUI.Label(r, mins + ":" +secs, gstyle);
					}
					
					// Locked stages are drawn and numbered but skip the click test; index must
					// still advance so later tiles keep their numbers.
					if(t == lockedLevelButton) {
						index++;
						continue;
					}
					
					if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
						lastTime = Time.time;
						eventConsumed = true;
						isActive = false;
						
						// The chosen stage name is handed over through NextLevelHolder before
						// loading the scene named LoadLevel.
						NextLevelHolder.nextLevelname = levelIndex;
						Application.LoadLevel("LoadLevel");
						
					}
					
					index++;
				}
			}
			
		}

		// Draw the left arrow for playMenu
		if (playMenuWorldIndex > 0) {
			// Arrows sit beside the panel, vertically centred once mainMenuYOffset is
			// 2*Screen.height; the left one shows only from the second world on and the right one
			// only before the third, keeping the index within 0 to 2.
			r.Set(Screen.width/2 - panelWidth/2 - 10 - squareButtonWidth, mainMenuYOffset - 2*Screen.height + (Screen.height - squareButtonHeight)/2, squareButtonWidth, squareButtonHeight);
			GUI.DrawTexture(r, prevButton, ScaleMode.StretchToFill, true);

			if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				if(playMenuWorldIndex>0)	playMenuWorldIndex--;
			}
		}
		
		// Draw the right arrow for playMenu
		if(playMenuWorldIndex < 2) {
			r.Set(Screen.width/2 + panelWidth/2, mainMenuYOffset - 2*Screen.height + (Screen.height - squareButtonHeight)/2, squareButtonWidth, squareButtonHeight);
			GUI.DrawTexture(r, nextButton, ScaleMode.StretchToFill, true);
			
			if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				if(playMenuWorldIndex < numOfWorlds) playMenuWorldIndex++;
			}
		}

		// Move playMenu to target
		if(Event.current.type == EventType.Repaint) playMenuXOffset = Mathf.MoveTowards(playMenuXOffset, -playMenuWorldIndex*Screen.width, Time.deltaTime*Screen.width);

	}
	
	
	
	
	/// <summary>
	/// Picks normal or hard mode, records it in LevelState.isHard and slides one more step down to
	/// the stage select.
	/// </summary>
	private void DrawDifficultyMenu (bool isActive) {
		
		DrawCancelButton(ref isActive, delegate (bool ISACTIVE) {  DrawDifficultyMenu(ISACTIVE); } );
		
		Rect r = new Rect ();
		
		r.Set(Screen.width/2 - buttonWidth/2, mainMenuYOffset - Screen.height/2 - 5 - buttonHeight, buttonWidth, buttonHeight);
		GUI.DrawTexture(r, normalButton, ScaleMode.StretchToFill, true);
		
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			LevelState.isHard = false;
			state = MenuState.playMenu;
			sendMainMenuDown();
		}
		
		r.Set(Screen.width/2 - buttonWidth/2, mainMenuYOffset - Screen.height/2 + 5, buttonWidth, buttonHeight);
		GUI.DrawTexture(r, hardButton, ScaleMode.StretchToFill, true);
		
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			LevelState.isHard = true;
			state = MenuState.playMenu;
			sendMainMenuDown();
		}
	}

	/// <summary>
	/// Each button shows the current value of an option and flips it on click, updating options and
	/// PlayerPrefs and saving at once. Graphics cycles 0, 1, 2 and back to 0, applying each as the
	/// quality level; any stored value other than 0 or 1 shows as best and returns to 0.
	/// </summary>
	private void DrawOptionsMenu(bool isActive) {

		DrawCancelButton(ref isActive, delegate(bool ISACTIVE) { DrawOptionsMenu(ISACTIVE); } );

		Rect r = new Rect ();
		float offset = 40;

		r.Set (Screen.width / 2 - offset - buttonWidth, mainMenuYOffset - Screen.height/2, buttonWidth, buttonHeight);

		// Besides the saved flag, sound also sets the listener volume and starts or stops this
		// object's AudioSource.
		if (options["sound"]==0) {
			GUI.DrawTexture (r, soundOffButton, ScaleMode.StretchToFill, true);

			if (isActive && r.Contains (Event.current.mousePosition) && Input.GetMouseButtonUp (0) && Time.time - lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;

				options ["sound"] = 1;
				PlayerPrefs.SetInt ("sound", options ["sound"]);
				AudioListener.volume = 1;
				GetComponent<AudioSource> ().Play ();
				PlayerPrefs.Save ();
			}
		} else {
			GUI.DrawTexture (r, soundOnButton, ScaleMode.StretchToFill, true);

			if (isActive && r.Contains (Event.current.mousePosition) && Input.GetMouseButtonUp (0) && Time.time - lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				options ["sound"] = 0;
				PlayerPrefs.SetInt ("sound", 0);
				AudioListener.volume = 0;
				GetComponent<AudioSource> ().Stop ();
				PlayerPrefs.Save ();
			}
		}
		
		r.Set(Screen.width/2 + offset, mainMenuYOffset - Screen.height/2, buttonWidth, buttonHeight);
		if(options["trees"]==0) {
			GUI.DrawTexture(r, treesOffButton, ScaleMode.StretchToFill, true);

			if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				options["trees"] = 1;
				PlayerPrefs.SetInt("trees", options["trees"]);
				PlayerPrefs.Save();
			}
		} else {
			GUI.DrawTexture(r, treesOnButton, ScaleMode.StretchToFill, true);

			if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				options["trees"] = 0;
				PlayerPrefs.SetInt("trees", 0);
				PlayerPrefs.Save();
			}
		}

		// Second row, one button height plus 10 px below the first; graphics sits centred in a
		// third row.
		r.Set (Screen.width / 2 - offset - buttonWidth, mainMenuYOffset - Screen.height/2 + 1*(buttonHeight+10), buttonWidth, buttonHeight);
		if(options["plants"]==0) {
			GUI.DrawTexture(r, plantsOffButton, ScaleMode.StretchToFill, true);

			if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				options["plants"] = 1;
				PlayerPrefs.SetInt("plants", options["plants"]);
				PlayerPrefs.Save();
			}
		} else {
			GUI.DrawTexture(r, plantsOnButton, ScaleMode.StretchToFill, true);

			if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				options["plants"] = 0;
				PlayerPrefs.SetInt("plants", 0);
				PlayerPrefs.Save();
			}
		}

		r.Set (Screen.width / 2 + offset, mainMenuYOffset - Screen.height/2 + 1*(buttonHeight+10), buttonWidth, buttonHeight);
		if(options["statues"]==0) {
			GUI.DrawTexture(r, statuesOffButton, ScaleMode.StretchToFill, true);

			if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				options["statues"] = 1;
				PlayerPrefs.SetInt("statues", options["statues"]);
				PlayerPrefs.Save();
			}
		} else {
			GUI.DrawTexture(r, statuesOnButton, ScaleMode.StretchToFill, true);

			if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				options["statues"] = 0;
				PlayerPrefs.SetInt("statues", 0);
				PlayerPrefs.Save();
			}
		}

		r.Set (Screen.width / 2 - buttonWidth/2, mainMenuYOffset - Screen.height/2 + 2*(buttonHeight+10), buttonWidth, buttonHeight);
		if(options["graphics"]==0) {
			GUI.DrawTexture(r, graphicsFastButton, ScaleMode.StretchToFill, true);
			
			if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				options["graphics"] = 1;
				PlayerPrefs.SetInt("graphics", options["graphics"]);
				QualitySettings.SetQualityLevel(1);
				PlayerPrefs.Save();
			}
		}

		else if(options["graphics"]==1) {
			GUI.DrawTexture(r, graphicsGoodButton, ScaleMode.StretchToFill, true);
			
			if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				options["graphics"] = 2;
				PlayerPrefs.SetInt("graphics", options["graphics"]);
				QualitySettings.SetQualityLevel(2);
				PlayerPrefs.Save();
			}			
		}
		else {
			GUI.DrawTexture(r, graphicsBestButton, ScaleMode.StretchToFill, true);
			
			if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
				lastTime = Time.time;
				eventConsumed = true;
				isActive = false;
				options["graphics"] = 0;
				PlayerPrefs.SetInt("graphics", options["graphics"]);
				QualitySettings.SetQualityLevel(0);
				PlayerPrefs.Save();
			}
		}

	}
	
	/// <summary>
	/// isActive is passed by ref so a click here also disables the caller's remaining buttons this
	/// pass. Outside mainMenu state a click slides up one screen, resets the stage world to the
	/// first, switches to cancelState and stores pMenu so OnGUI keeps drawing the menu being left.
	/// extraYOffset raises the button for menus placed more than one step down.
	/// </summary>
	private void DrawCancelButton (ref bool isActive, PrevMenu pMenu, float extraYOffset=0, MenuState cancelState=MenuState.mainMenu) {
		Rect r = new Rect();
		r.Set (
			Screen.width - 10 - squareButtonWidth, mainMenuYOffset - 10 - squareButtonHeight - extraYOffset,
			squareButtonWidth, squareButtonHeight);
		GUI.DrawTexture(r, cancelButton, ScaleMode.StretchToFill, true);
		
		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && Time.time-lastTime > 0.01f) {
			lastTime = Time.time;
			eventConsumed = true;
			isActive = false;
			if(state==MenuState.mainMenu) {
						Application.Quit ();
						return;
				} else {
						sendMainMenuUp ();
						playMenuWorldIndex = 0;
						state = cancelState;
						ThePrevMenu = pMenu;
						isActive = false;
				}
		}
		
	}

	void DrawAboutMenu(bool isActive) {
		DrawCancelButton(ref isActive, delegate(bool ISACTIVE) { DrawAboutMenu(ISACTIVE); } );
		
		// Height is capped at two thirds of the screen and width scaled to keep the aspect ratio;
		// the text ends 10 px above the visit-site button, which ends 10 px above the bottom once
		// mainMenuYOffset is Screen.height.
		float texHeight = Mathf.Min(aboutTextTexture.height, 2*Screen.height/3);
		float texWidth = ( (aboutTextTexture.width)* texHeight )/aboutTextTexture.height;

		Rect r = new Rect();
		r.Set(Screen.width/2-texWidth/2, mainMenuYOffset - texHeight -20 -buttonHeight, texWidth, texHeight);
		
		GUI.DrawTexture(r, aboutTextTexture, ScaleMode.StretchToFill, true);

		r.Set(Screen.width/2-buttonWidth/2, mainMenuYOffset - buttonHeight-10, buttonWidth, buttonHeight);
		GUI.DrawTexture(r, visitSiteButton, ScaleMode.StretchToFill, true);

		if(isActive && r.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0)) {
			eventConsumed = true;
			isActive = false;
			Application.OpenURL(webSite);
		}
	}
	
	/// <summary>
	/// Maps the saved value for a stage, read under its name with _hard appended in hard mode, to
	/// its button: missing (-2) locked, -1 available, 0 one star, 1 two stars and any other value
	/// three stars.
	/// </summary>
	private Texture GetLevelAvailabilityTexture (string levelName, bool isHard=false) {
		
		if(isHard) levelName += "_hard";
		
		int p = PlayerPrefs.GetInt(levelName, -2);
		
		if ( p == -2 ) return lockedLevelButton;
		
		if ( p == -1 ) return availableLevelButton;
		
		if ( p == 0 ) return oneStarLevelButton;
		
		if ( p == 1 ) return twoStarsleLevelButton;

		return threeStarsleLevelButton;
	}
}
#endregion
