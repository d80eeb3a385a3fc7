/*
 * Draws the whole Unity immediate-mode GUI for a 3D Sudoku-style grid game and turns clicks and
 * key presses into calls on GridClass and CubeClass. Awake starts the Main coroutine, which finds
 * the Grid and Helper objects, numbers the hit-test slots and lays out the windows. Start then
 * runs Init, which sizes the per-layer toggle arrays and applies the build-specific links, images
 * and menu sizes. Every OnGUI pass copies GridClass.doGame and calls InputGUI, which draws the
 * menu, popups and in-game input panels according to static doShow* flags. Each drawn area is
 * recorded in guiRects so Contains can tell whether a screen point lies over the GUI, while Update
 * only feeds the frame-rate counter.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Most state is static, so every GUIClass instance shares one set of panel flags, window IDs and
/// hit-test slots, and counters such as guiRectCount, gameTypeCount and windowIDNext keep their
/// values between runs of Main.
/// </summary>
[System.Serializable]
public class GUIClass : MonoBehaviour
{
	public int buttonH = 40; // height of main menu buttons
	public int buttonW = 130; // width of main menu buttons
	public int buttonB = 5; // main menu button border
	public int buttonT = 20; // main menu button top
	public int windowHeaderH = 15; // height of windowHeaderH bar
	public static bool doShowNotes = true; // show Notes (candidates)
	public GameObject grid;
	public GridClass gridClass;
	public GameObject helper;
	public ClipboardClass clipboardHelper;
	public Popup popup;
	public GUIStyle layerButtonStyle;
	/// <summary>
	/// Set as the last step of Init; UpdateProductTypeDependencies checks it so the menu and play
	/// window are shrunk for a build type only on the first Init.
	/// </summary>
	public static bool initialized = false;
	/// <summary>
	/// Copied from GridClass in Main and again in Init; the number buttons, note buttons and layer
	/// rows all run from 1 to n.
	/// </summary>
	public static int n;
	/// <summary>
	/// Square root of n, used to lay the note buttons out as an nSqrt by nSqrt block and to wrap
	/// their rows.
	/// </summary>
	public static float nSqrt;
	/// <summary>
	/// Highest hit-test slot handed out by Main; slots run from 1 to guiRectCount and slot 0 of
	/// guiRects is never assigned.
	/// </summary>
	public static int guiRectCount = 0;
	public static int GUIRECTTYPE;
	/// <summary>
	/// Slot indexes filled in declaration order by Main, from 1 for the main menu button to 20 for
	/// the notes input; they index guiRects and guiRectsVisible.
	/// </summary>
	public static int GUIRECTMAINMENUBUTTON;
	public static int GUIRECTMAINMENUWINDOW;
	public static int GUIRECTPLAYWINDOW;
	public static int GUIRECTSAVEWINDOW;
	public static int GUIRECTLOADWINDOW;
	public static int GUIRECTSETTINGSWINDOW;
	public static int GUIRECTHELPWINDOW;
	public static int GUIRECTTUTORIALWINDOW;
	public static int GUIRECTREGWINDOW;
	public static int GUIRECTMOREWINDOW;
	public static int GUIRECTRATEWINDOW;
	public static int GUIRECTABOUTWINDOW;
	public static int GUIRECTMARKETINGWINDOW;
	public static int GUIRECTPAUSEWINDOW;
	public static int GUIRECTWINWINDOW;
	public static int GUIRECTSHORTCUTSWINDOW;
	public static int GUIRECTTIMERLABEL;
	public static int GUIRECTLAYERSINPUT;
	public static int GUIRECTNUMBERSINPUT;
	public static int GUIRECTNOTESINPUT;
	/// <summary>
	/// Last rectangle registered for each slot; Main sizes it guiRectCount + 1 so the 1-based slot
	/// numbers fit.
	/// </summary>
	public static Rect[] guiRects;
	/// <summary>
	/// Whether Contains should test the matching guiRects entry; hiding a slot keeps its rectangle
	/// but skips it.
	/// </summary>
	public static bool[] guiRectsVisible;
	/// <summary>
	/// Checkbox states of the Slice column of the layer panel, indexed 1 to n; they are flipped
	/// together with GridClass.Slice so box and grid agree.
	/// </summary>
	public static bool[] tsOn;
	/// <summary>
	/// Checkbox states of the Level column, indexed 1 to n and kept in step with GridClass.Level.
	/// </summary>
	public static bool[] tlOn;
	/// <summary>
	/// Checkbox states of the Face column, indexed 1 to n and kept in step with GridClass.Face.
	/// </summary>
	public static bool[] tfOn;
	/// <summary>
	/// When true, Contains logs its slot-by-slot search, but only for positions at or beyond the
	/// coordinates tested there.
	/// </summary>
	public static bool debugContains = false;
	public static bool doMaintainAspectRatio = true;
	/// <summary>
	/// Main menu window width; also the x position of the play window set in Init.
	/// </summary>
	public static int mainMenuWindowRectW = 140;
	/// <summary>
	/// Main menu window height; UpdateProductTypeDependencies lowers it by one or two button
	/// heights for the app-store and web-player build types.
	/// </summary>
	public static int mainMenuWindowRectH = 385;
	public string marketingLinkShareware;
	public string marketingLinkMacPro;
	public string marketingLinkIOSPro;
	/// <summary>
	/// Link opened by the Rate buttons; Init gives it a default and UpdateProductTypeDependencies
	/// replaces it for the build type.
	/// </summary>
	public static string rateLink;
	public string rateLinkShareware;
	public string rateLinkWeb;
	public string rateLinkMacPro;
	public string rateLinkIOSPro;
	public string rateLinkMacLite;
	public string rateLinkIOSLite;
	/// <summary>
	/// Link opened by the More Games window, chosen per build type by
	/// UpdateProductTypeDependencies.
	/// </summary>
	public static string moreLink;
	public static string moreLinkWin;
	public static string moreLinkWeb;
	public string moreLinkMac;
	public string moreLinkIOS;
	/// <summary>
	/// Link opened by ShowWin; the Facebook and Twitter buttons in Win set it just before the call.
	/// </summary>
	public static string winLink;
	public string winLinkFacebook;
	public string winLinkTwitter;
	/// <summary>
	/// Relabelled by GameMenu once GridClass.isRegistered is true.
	/// </summary>
	public static string registerButtonText = "Register";
	/// <summary>
	/// Relabelled by GameMenu for registered users; the button still opens the purchase link.
	/// </summary>
	public static string buyNowButtonText = "Buy Now";
	public Texture2D iconAbout;
	public Texture2D logoAbout;
	public Texture2D logoProAbout;
	public Texture2D logoLiteAbout;
	public GUIStyle youWinStyle;
	public Rect youWinLabelRect;
	public bool youWinPositiveX;
	public bool youWinPositiveY;
	public int youWinCount;
	public GUIStyle gamePausedStyle;
	public Rect gamePausedLabelRect;
	public bool gamePausedPositiveX;
	public bool gamePausedPositiveY;
	public int gamePausedCount;
	/// <summary>
	/// Copy of GridClass.doGame refreshed at the start of every OnGUI and also set by StartGame;
	/// InputGUI draws the in-game panels only while it is true.
	/// </summary>
	public static bool doGame = false;
	/// <summary>
	/// Whether the main menu window is open; InputMainMenu clears the menu panel flags whenever it
	/// is false.
	/// </summary>
	public static bool doShowMenu = false;
	/// <summary>
	/// Shows the win window; cleared by its Dismiss or Close button, by ResetGridLayers and by
	/// StartGame on a restart.
	/// </summary>
	public static bool doGameWon = false;
	/// <summary>
	/// Init turns this and the three input flags below on; each gates one of the in-game panels.
	/// </summary>
	public static bool doInputShortcuts = false;
	public static bool doInputLayers = false;
	public static bool doInputNumbers = false;
	public static bool doInputNotes = false;
	public string gameAbout = "";
	public int mainMenuWindowRectX = 0;
	/// <summary>
	/// Places the main menu window just below the 40-pixel-high main menu button; Init derives the
	/// play window's y from it.
	/// </summary>
	public int mainMenuWindowRectY = 43;
	public Rect mainMenuWindowRect;
	/// <summary>
	/// Window IDs use -1 for not yet allocated: Main sets -1 and the first draw takes the next
	/// number from GetWindowID, so a window keeps one ID across frames.
	/// </summary>
	public static int mainMenuWindowID;
	public int inputMainMenuRectX = 0;
	public int inputMainMenuRectY = 0;
	public int inputMainMenuRectW = 140;
	public int inputMainMenuRectH = 40;
	public Rect inputMainMenuButtonRect;
	/// <summary>
	/// Counter that Main uses to number the game levels, so EASY to EXPERT become 1 to 4.
	/// </summary>
	public static int gameTypeCount = 0;
	/// <summary>
	/// Level last chosen in PlayGame; it indexes GAMENAME in the win texts.
	/// </summary>
	public static int GAMETYPE;
	public static int EASY;
	public static int MEDIUM;
	public static int HARD;
	public static int EXPERT;
	/// <summary>
	/// Level names indexed by EASY to EXPERT; index 0 is left empty.
	/// </summary>
	public static string[] GAMENAME;
	/// <summary>
	/// Panel flags toggled by the menu buttons; GameMenu clears the competing flags when one is
	/// set, so the side panels replace each other.
	/// </summary>
	public static bool doShowPlayGame = false;
	public static bool doShowSaveGame = false;
	public static bool doShowLoadGame = false;
	public static bool doShowSettings = false;
	public static bool doShowInstructions = false;
	public static bool doShowRegistration = false;
	public static bool doShowPurchase = false;
	public static bool doShowMore = false;
	public static bool doShowRate = false;
	public static bool doShowHelp = false;
	public static bool doShowTutorial = false;
	/// <summary>
	/// Set by DoShowTutorial; stops InputGUI opening the tutorial automatically more than once in
	/// Lite and web builds.
	/// </summary>
	public static bool tutored = false;
	public static bool doShowPause = false;
	public static bool doShowAboutGame = false;
	public static bool doShowUpSell = false;
	public static bool doShowMarketing = false;
	public static bool gameButtonsEnabled;
	/// <summary>
	/// Running y used by Main to stack the menu buttons buttonH apart, starting from
	/// gameMenuPlayGameRectY.
	/// </summary>
	public static int gameMenuLastRectY;
	public int gameMenuPlayGameRectX = 5;
	public int gameMenuPlayGameRectY = 20;
	public int gameMenuPlayGameRectW = 130;
	public int gameMenuPlayGameRectH = 40;
	public int gameMenuSettingsRectX = 5;
	/// <summary>
	/// Y positions without initialisers are computed in Main; with the defaults Settings is at 60,
	/// Help 100, Buy Now 140, More 180, Rate 220, About 260 and Quit 300.
	/// </summary>
	public int gameMenuSettingsRectY;
	public int gameMenuSettingsRectW = 130;
	public int gameMenuSettingsRectH = 40;
	public int gameMenuHelpRectX = 5;
	public int gameMenuHelpRectY;
	public int gameMenuHelpRectW = 130;
	public int gameMenuHelpRectH = 40;
	public int gameMenuBuyNowRectX = 5;
	public int gameMenuBuyNowRectY;
	public int gameMenuBuyNowRectW = 130;
	public int gameMenuBuyNowRectH = 40;
	public int gameMenuMoreRectX = 5;
	public int gameMenuMoreRectY;
	public int gameMenuMoreRectW = 130;
	public int gameMenuMoreRectH = 40;
	public int gameMenuRateRectX = 5;
	public int gameMenuRateRectY;
	public int gameMenuRateRectW = 130;
	public int gameMenuRateRectH = 40;
	public int gameMenuAboutRectX = 5;
	public int gameMenuAboutRectY;
	public int gameMenuAboutRectW = 130;
	public int gameMenuAboutRectH = 40;
	public int gameMenuQuitRectX = 5;
	public int gameMenuQuitRectY;
	public int gameMenuQuitRectW = 130;
	public int gameMenuQuitRectH = 40;
	/// <summary>
	/// Next window ID to hand out; Main resets it to 0.
	/// </summary>
	public static int windowIDNext = 0;
	public GUIStyle textStyle;
	public bool doWebHelp = true;
	public Texture2D dismissButton;
	public Texture2D moreButton;
	public Texture2D marketingButton;
	public Rect moreWindowRect;
	public int moreWindowTitleHeight = 15;
	/// <summary>
	/// Origin of the More window; moreXe and moreYe are used as its width and height and come from
	/// the image size in Main.
	/// </summary>
	public int moreXo;
	public int moreYo = 0;
	public int moreXe;
	public int moreYe;
	public static int moreWindowID;
	public Texture2D moreImageDefault;
	public Texture2D moreImage;
	/// <summary>
	/// Set through the GetWebImage callback to report whether the downloaded image arrived.
	/// </summary>
	public static bool moreImageLoaded = false;
	public static int moreImageWidth = 900;
	public static int moreImageHeight = 500;
	public string moreImageURL = "http://www.puzzlecube.example/uploads/more.png";
	public static string moreText = "         Get more products: \n               Visit Now!";
	public Texture2D tutorialButton;
	public Texture2D nextButton;
	public Texture2D closeButton;
	public Texture2D previousButton;
	/// <summary>
	/// Static so it keeps the tutorial window's position and size for every instance; built in Main
	/// from the tutorial image size.
	/// </summary>
	public static Rect tutorialWindowRect;
	public int tutorialWindowTitleHeight = 15;
	public int tutorialXo;
	public int tutorialYo = 0;
	public int tutorialXe;
	public int tutorialYe;
	public static int tutorialWindowID;
	public Texture2D tutorialImage1Pro;
	public Texture2D tutorialImage1Lite;
	public Texture2D tutorialImage1MobilePro;
	public Texture2D tutorialImage1MobileLite;
	public Texture2D tutorialImage2Pro;
	public Texture2D tutorialImage2Lite;
	public Texture2D tutorialImage2MobilePro;
	public Texture2D tutorialImage2MobileLite;
	public Texture2D tutorialImage3Pro;
	public Texture2D tutorialImage3Lite;
	public Texture2D tutorialImage3MobilePro;
	public Texture2D tutorialImage3MobileLite;
	public Texture2D tutorialImage4Pro;
	public Texture2D tutorialImage4Lite;
	public Texture2D tutorialImage4MobilePro;
	public Texture2D tutorialImage4MobileLite;
	public Texture2D tutorialImage5Pro;
	public Texture2D tutorialImage5Lite;
	public Texture2D tutorialImage5MobilePro;
	public Texture2D tutorialImage5MobileLite;
	public static Texture2D tutorialImage;
	public static int tutorialImageWidth = 768;
	public static int tutorialImageHeight = 750;
	/// <summary>
	/// Number of tutorial pages; Tutorial has images only for pages 1 to 5 and logs an error for
	/// any other page number.
	/// </summary>
	public int tutorialFrameCount = 5;
	/// <summary>
	/// Current tutorial page, counted from 1; DoShowTutorial resets it to 1.
	/// </summary>
	public int tutorialFrame = 1;
	public Texture2D rateButton;
	public Rect rateWindowRect;
	public int rateWindowTitleHeight = 15;
	public int rateXo;
	public int rateYo = 0;
	public int rateXe;
	public int rateYe;
	public static int rateWindowID;
	public string rateText;
	public Texture2D rateImageDefault;
	public Texture2D rateImagePro;
	public Texture2D rateImageLite;
	public Texture2D rateImageIOSPro;
	public Texture2D rateImageIOSLite;
	/// <summary>
	/// Image shown in the Rate and Pause boxes; Init sets the default and
	/// UpdateProductTypeDependencies picks the build's own.
	/// </summary>
	public static Texture2D rateImage;
	public static int rateImageWidth = 768;
	public static int rateImageHeight = 512;
	public Texture2D pauseButton;
	public Rect pauseWindowRect;
	public int pauseWindowTitleHeight = 15;
	public int pauseXo;
	public int pauseYo = 0;
	public int pauseXe;
	public int pauseYe;
	public static int pauseWindowID;
	public string pauseText;
	public Texture2D pauseImageDefault;
	public Texture2D pauseImagePro;
	public Texture2D pauseImageLite;
	public Texture2D pauseImageIOSPro;
	public Texture2D pauseImageIOSLite;
	public static Texture2D pauseImage;
	public static int pauseImageWidth = 768;
	public static int pauseImageHeight = 512;
	public Texture2D winFacebookButton;
	public Texture2D winTwitterButton;
	public Rect winWindowRect;
	public int winWindowTitleHeight = 15;
	public int winXo;
	public int winYo = 0;
	public int winXe;
	public int winYe;
	public static int winWindowID;
	public string winText;
	public Texture2D winImageDefault;
	public Texture2D winImagePro;
	public Texture2D winImageLite;
	public static Texture2D winImage;
	public Texture2D winResultsBackgroundImage;
	public static int winImageWidth = 768;
	public static int winImageHeight = 512;
	public Rect aboutGameWindowRect;
	/// <summary>
	/// About window origin and size, with xe the width and ye the height; yo and ye are set in
	/// Main.
	/// </summary>
	public int xo = 140;
	public int yo;
	public int ye;
	public int xe = 205;
	public static int aboutGameWindowID;
	public Rect upSellWindowRect;
	public Texture2D upSellButton;
	public Texture2D upSellDismissButton;
	public string upSellLink = "http://itunes.apple.com/us/app/real-sudoku3d-pro/idMAC_PRO_APP_ID?ls=1&mt=12";
	public string upSellLinkMac = "http://itunes.apple.com/us/app/real-sudoku3d-pro/idMAC_PRO_APP_ID?ls=1&mt=12";
	public string upSellLinkIOS = "http://itunes.apple.com/us/app/real-sudoku3d-pro-mobile/idIOS_PRO_APP_ID?ls=1&mt=8";
	public string upSellLinkShareware = "http://www.puzzlecube.example/download.html";
	public string upSellLinkWeb = "http://www.puzzlecube.example/download.html";
	public static int upSellWindowID;
	/// <summary>
	/// Up-sell window placement; Main lifts upSellYo when 123 + 335 would run past the bottom of
	/// the screen.
	/// </summary>
	public static int upSellXo = 280;
	public static int upSellYo = 123;
	public static int upSellXe = 205;
	public static int upSellYe = 335;
	public static string upSellText = "  Enjoy the full game experience! \n\n" + "      * Unlimited puzzles \n" + "      * More levels of difficulty \n" + "      * Ad free \n";
	public static Rect marketingWindowRect;
	public static int marketingXo;
	public static int marketingYo;
	public static int marketingXe;
	public static int marketingYe;
	/// <summary>
	/// Height of the title bar; the marketing image box starts at this y inside the window.
	/// </summary>
	public static int marketingWindowTitleHeight = 15;
	public Texture2D marketingImageDefault;
	public Texture2D marketingImage;
	public static bool marketingImageLoaded = false;
	public static int marketingImageWidth = 768;
	public static int marketingImageHeight = 512;
	public string marketingImageURL = "http://www.puzzlecube.example/uploads/marketing.png";
	public static string marketingText = "         Get unlimited puzzles: \n               Upgrade Now!";
	public static int marketingWindowID;
	public Rect settingsWindowRect;
	public static int settingsWindowID;
	public static string timerShow = "Show Timer";
	public static string timerHide = "Hide Timer";
	public static string timerText;
	public static string autoNotesShow = "Show Auto Notes";
	public static string autoNotesHide = "Hide Auto Notes";
	public static string autoNotesText;
	public static string errorDetectionShow = "Show Entry Errors";
	public static string errorDetectionHide = "Hide Entry Errors";
	public static string errorDetectionText;
	public static string keepLevelTrue = "Lock Tilt";
	public static string keepLevelFalse = "Free Tilt";
	public static string keepLevelText;
	public static string fullscreenTrue = "Fullscreen";
	public static string fullscreenFalse = "Window Mode";
	public static string fullscreenText;
	public Rect helpWindowRect;
	public static int helpWindowID;
	public Rect regWindowRect;
	public static int regWindowID;
	public static string iEmail = "";
	public static string iReceipt = "";
	public static string iKey = "";
	public static string oKey = "";
	public static bool isAuthorized = false;
	public static bool isAuthorizing = false;
	public static bool isAuthorizingDone = false;
	public static bool isKeyGenned = false;
	public static bool isKeyGenning = false;
	public static bool isKeyGenningDone = false;
	/// <summary>
	/// Set to 6 in Init and reduced by 2 for the web-player build; it drives playWindowH.
	/// </summary>
	public int playWindowButtonCount;
	public int playWindowX = 0;
	public int playWindowY = 0;
	public int playWindowW = 0;
	public int playWindowH = 0;
	public Rect playWindowRect;
	public static int playWindowID;
	/// <summary>
	/// Recomputed from Screen.width so the shortcuts window stays against the right edge.
	/// </summary>
	public static int shortcutsWindowRectX;
	public static int shortcutsWindowRectY = 0;
	public static int shortcutsWindowRectW = 110;
	/// <summary>
	/// Overwritten by Main, GameSettings and Shortcuts: 165 with the timer, 105 without, and 40
	/// less when the fullscreen button is absent.
	/// </summary>
	public static int shortcutsWindowRectH = 105;
	public static bool showTimer = true;
	public Rect shortcutsWindowRect;
	public static int shortcutsWindowID;
	public int timerWindowRectW = 110;
	public int timerWindowRectX;
	public int timerWindowRectY;
	public int timerWindowRectH = 85;
	public Rect timerWindowRect;
	public static int timerWindowID;
	/// <summary>
	/// True while the clock is frozen; number, note and layer input is ignored then, except that
	/// layer input still works after a win.
	/// </summary>
	public static bool timerPause;
	/// <summary>
	/// Label of the timer's pause button: Pause, Resume or Game Won, set by DoPause and StartGame.
	/// </summary>
	public static string timerPauseText;
	/// <summary>
	/// Time.time at which the current game started, moved back by saveGameTime on resume; elapsed
	/// time is Time.time - startTime - pauseTime.
	/// </summary>
	public static float startTime;
	public static float guiTime;
	/// <summary>
	/// Time.time at which the current pause began, or 0 when no pause is pending; DoPause adds to
	/// pauseTime only when it is not 0.
	/// </summary>
	public static float pauseStartTime;
	public static float pauseEndTime;
	/// <summary>
	/// Total seconds spent paused since the game started; StartGame zeroes it.
	/// </summary>
	public static float pauseTime;
	/// <summary>
	/// Elapsed seconds of a saved game; StartGame subtracts it from startTime on GAMERESUME so the
	/// clock carries on from there.
	/// </summary>
	public static float saveGameTime;
	/// <summary>
	/// Last formatted hh:mm:ss clock text; it is not updated while paused and the win texts reuse
	/// it.
	/// </summary>
	public static string textTime;
	public static Rect timerLabelRect;
	public static bool debugTimer = false;
	/// <summary>
	/// Replaces the computed time in ShowTimer when debugTimer is true.
	/// </summary>
	public int debugTimeSeconds = 0;
	/// <summary>
	/// Last bounds of the number row, registered each frame by InputNumbers.
	/// </summary>
	public static Rect inputNumbersRect;
	public static Rect inputNotesRect;
	public static Rect inputLayersRect;
	public bool doShowFrameRate = true; // Debug: Show Frame Rate
	public float updateInterval = 0.5f; // Frame Rate Update Interval time
	private float accum = 0; // store accumulated deltas
	private int frames = 0; // frames acccumulated
	private float timeleft; // time left until frame rate update interval
	public static float frameRate; // frame rate (might be slower than a resulting max frame rate)

	/// <summary>
	/// Records the bounds of one slot and whether it shows; hiding callers pass the last rectangle
	/// too, so a hidden slot keeps its bounds while Contains skips it.
	/// </summary>
	public static void SetGUIRectVisibility (int guiRectRef, Rect guiRect, bool isVisible)
	{
		guiRects[guiRectRef] = guiRect;
		guiRectsVisible[guiRectRef] = isVisible;
	}

	/// <summary>
	/// Walks slots 1 to guiRectCount and returns true at the first visible rectangle holding the
	/// position, or false when none does, including when nothing is visible. Main must have built
	/// both arrays before the first call.
	/// </summary>
	public static bool Contains (Vector2 position)
	{
		int i;
		bool result = false;
		Rect currentRect;
		bool debugThisContains = false;
		// Tracing is limited to positions at or beyond these coordinates so only that screen
		// region floods the log.
		if (debugContains && position.x >= 904 && position.y >= 608) { 
			debugThisContains = true;
		}
		if (debugThisContains) { Debug.Log ("GUI.Contains: Looking for position " + position); }
		// Starts at 1 because slot 0 is never assigned.
		for (i = 1; i <= guiRectCount; i++) {
			if (guiRectsVisible [i] == true) {
				currentRect = guiRects [i];
				if (debugThisContains) { Debug.Log ("GUI.Contains: Checking guiRect[" + i + "]=" + currentRect); }
				if (currentRect.Contains (position)) {
					if (debugThisContains) { Debug.Log ("GUI.Contains: guiRect[" + i + "]=" + currentRect + " Contains position " + position); }
					result = true;
					break;
				} else {
					if (debugThisContains) { Debug.Log ("GUI.Contains: guiRect[" + i + "]=" + currentRect + " Misses position " + position); }
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Draws the product-name button and, while doShowMenu is set, the main menu window; InputGUI
	/// runs it first on every pass.
	/// </summary>
	public virtual void InputMainMenu ()
	{
		bool pressed = false;

		pressed = GUI.Button (inputMainMenuButtonRect, GridClass.ProductName ());
		SetGUIRectVisibility (GUIRECTMAINMENUBUTTON, inputMainMenuButtonRect, true);
		// The button neither opens nor closes the menu while the tutorial shows, so the tutorial's
		// own Close decides when the menu returns.
		if (pressed && !doShowTutorial) {
			doShowMenu = !doShowMenu;
		}
		if (doShowMenu) {
			// First opening allocates the window ID, since Main leaves it at -1.
			if (mainMenuWindowID < 0) {
				mainMenuWindowID = GetWindowID ();
			}  
			mainMenuWindowRect = GUI.Window (mainMenuWindowID, mainMenuWindowRect, GameMenu, GridClass.ProductName ());
			SetGUIRectVisibility (GUIRECTMAINMENUWINDOW, mainMenuWindowRect, true);
		} else {
			// Closing the menu also closes the menu's panels and hides their hit-test slots, so
			// clicks there no longer count as GUI clicks; doShowMarketing, doShowPurchase and
			// doShowTutorial are left as they are.
			doShowPlayGame = false;
			doShowSaveGame = false;
			doShowLoadGame = false;
			doShowSettings = false;
			doShowInstructions = false;
			doShowRegistration = false;
			doShowMore = false;
			doShowRate = false;
			doShowHelp = false;
			doShowPause = false;
			doShowAboutGame = false;
			doShowUpSell = false;
			SetGUIRectVisibility (GUIRECTMAINMENUWINDOW, mainMenuWindowRect, false);
			SetGUIRectVisibility (GUIRECTPLAYWINDOW, playWindowRect, false);
			SetGUIRectVisibility (GUIRECTSETTINGSWINDOW, settingsWindowRect, false);
			SetGUIRectVisibility (GUIRECTHELPWINDOW, helpWindowRect, false);
			SetGUIRectVisibility (GUIRECTMOREWINDOW, moreWindowRect, false);
			SetGUIRectVisibility (GUIRECTRATEWINDOW, rateWindowRect, false);
			SetGUIRectVisibility (GUIRECTABOUTWINDOW, aboutGameWindowRect, false);
		}
	}

	/// <summary>
	/// Window callback of the main menu. Each feature-gated button toggles its panel flag; a set
	/// flag clears the competing flags and draws its panel in the same call. Sections run top to
	/// bottom, so a panel opened lower down clears flags above it that were already drawn this
	/// pass, and those panels vanish on the next pass.
	/// </summary>
	public virtual void GameMenu (int windowID)
	{
		GUI.enabled = true;
		// features is a per-build switch table; the && short-circuits, so a disabled feature never
		// draws its button.
		if (gridClass.features [gridClass.FEATUREPLAY] && GUI.Button (new Rect (gameMenuPlayGameRectX, gameMenuPlayGameRectY, gameMenuPlayGameRectW, gameMenuPlayGameRectH), "Play Game")) {
			doShowPlayGame = !doShowPlayGame;
		}
		if (doShowPlayGame) {
			doShowMore = false;
			doShowRate = false;
			doShowHelp = false;
			doShowPause = false;
			doShowAboutGame = false;
			doShowRegistration = false;
			doShowSettings = false;
			InputPlayGame ();
		} else {
			SetGUIRectVisibility (GUIRECTPLAYWINDOW, playWindowRect, false);
		}
		if (gridClass.features [gridClass.FEATURESETTINGS] && GUI.Button (new Rect (gameMenuSettingsRectX, gameMenuSettingsRectY, gameMenuSettingsRectW, gameMenuSettingsRectH), "Settings")) {
			doShowSettings = !doShowSettings;
		}
		if (doShowSettings) {
			doShowPlayGame = false;
			doShowSaveGame = false;
			doShowLoadGame = false;
			doShowMore = false;
			doShowRate = false;
			doShowHelp = false;
			doShowPause = false;
			doShowAboutGame = false;
			doShowUpSell = false;
			doShowMarketing = false;
			doShowRegistration = false;
			InputSettings ();
		} else {
			SetGUIRectVisibility (GUIRECTSETTINGSWINDOW, settingsWindowRect, false);
		}
		if (gridClass.features [gridClass.FEATUREHELP] && GUI.Button (new Rect (gameMenuHelpRectX, gameMenuHelpRectY, gameMenuHelpRectW, gameMenuHelpRectH), "Help")) {
			doShowHelp = !doShowHelp;
		}
		if (doShowHelp) {
			doShowPlayGame = false;
			doShowSaveGame = false;
			doShowLoadGame = false;
			doShowMore = false;
			doShowSettings = false;
			doShowPause = false;
			doShowAboutGame = false;
			doShowUpSell = false;
			doShowMarketing = false;
			doShowRegistration = false;
			InputHelp ();
		} else {
			SetGUIRectVisibility (GUIRECTHELPWINDOW, helpWindowRect, false);
		}
		// Registered users see the buy button relabelled; it still toggles doShowPurchase.
		if (GridClass.isRegistered) {
			buyNowButtonText = "Gift Now    ;)";
		}
		if (gridClass.features [gridClass.FEATUREBUYNOW] && GUI.Button (new Rect (gameMenuBuyNowRectX, gameMenuBuyNowRectY, gameMenuBuyNowRectW, gameMenuBuyNowRectH), buyNowButtonText)) {
			doShowPurchase = !doShowPurchase;
		}
		// Purchase is one-shot: ShowPurchase opens the link and clears doShowPurchase, so no panel
		// stays open.
		if (doShowPurchase) {
			ShowPurchase ();
		}
		// While registered this runs on every GameMenu call, so the license information and About
		// text are rebuilt each time the menu is drawn.
		if (GridClass.isRegistered) {
			registerButtonText = "Registered  :)";
			gridClass.RefreshLicenseInfo ();
			RefreshAboutGame ();
		}
		if (gridClass.features [gridClass.FEATUREMORE] && GUI.Button (new Rect (gameMenuMoreRectX, gameMenuMoreRectY, gameMenuMoreRectW, gameMenuMoreRectH), "More Games")) {
			doShowMore = !doShowMore;
		}
		if (doShowMore) {
			doShowRate = false;
			doShowHelp = false;
			doShowPause = false;
			doShowUpSell = false;
			doShowMarketing = false;
			doShowSettings = false;
			doShowRegistration = false;
			doShowPlayGame = false;
			doShowSaveGame = false;
			doShowLoadGame = false;
			doShowAboutGame = false;
			InputMore ();
		} else {
			SetGUIRectVisibility (GUIRECTMOREWINDOW, moreWindowRect, false);
		}
		if (gridClass.features [gridClass.FEATURERATE] && GUI.Button (new Rect (gameMenuRateRectX, gameMenuRateRectY, gameMenuRateRectW, gameMenuRateRectH), "Rate")) {
			doShowRate = !doShowRate;
		}
		if (doShowRate) {
			doShowHelp = false;
			doShowMore = false;
			doShowPause = false;
			doShowUpSell = false;
			doShowMarketing = false;
			doShowSettings = false;
			doShowRegistration = false;
			doShowPlayGame = false;
			doShowSaveGame = false;
			doShowLoadGame = false;
			doShowAboutGame = false;
			InputRate ();
		} else {
			SetGUIRectVisibility (GUIRECTRATEWINDOW, rateWindowRect, false);
		}
		if (gridClass.features [gridClass.FEATUREABOUT] && GUI.Button (new Rect (gameMenuAboutRectX, gameMenuAboutRectY, gameMenuAboutRectW, gameMenuAboutRectH), "About")) {
			doShowAboutGame = !doShowAboutGame;
		}
		if (doShowAboutGame) {
			doShowRate = false;
			doShowHelp = false;
			doShowMore = false;
			doShowUpSell = false;
			doShowMarketing = false;
			doShowSettings = false;
			doShowRegistration = false;
			doShowPlayGame = false;
			doShowSaveGame = false;
			doShowLoadGame = false;
			ShowAboutGame ();
		} else {
			SetGUIRectVisibility (GUIRECTABOUTWINDOW, aboutGameWindowRect, false);
		}
		// Quit has no flag; it acts on the click itself.
		if (gridClass.features [gridClass.FEATUREQUIT] && GUI.Button (new Rect (gameMenuQuitRectX, gameMenuQuitRectY, gameMenuQuitRectW, gameMenuQuitRectH), "Quit")) {
			QuitGame ();
		}
	}

	/// <summary>
	/// Returns the current counter and then increments it, so after Main's reset the first caller
	/// gets 0, the next 1, and so on.
	/// </summary>
	public static int GetWindowID ()
	{
		return windowIDNext++;
	}

	/// <summary>
	/// In the browser player it opens the help page in a new tab through JavaScript; elsewhere it
	/// passes the page to Application.OpenURL.
	/// </summary>
	public virtual void LaunchHelp ()
	{
		if (Application.isWebPlayer) {
			Application.ExternalEval ("window.open('http://www.puzzlecube.example/help.html','_blank')");
		} else {
			Application.OpenURL ("http://www.puzzlecube.example/help.html");
		}
	}

	/// <summary>
	/// Same pattern as LaunchHelp, using upSellLink as chosen by UpdateProductTypeDependencies.
	/// </summary>
	public virtual void LaunchPurchase ()
	{
		if (Application.isWebPlayer) {
			Application.ExternalEval ("window.open('" + upSellLink + "','_blank')");
		} else {
			Application.OpenURL (upSellLink);
		}
	}

	/// <summary>
	/// When fullscreen, it first switches to windowed mode and opens the link 2 seconds later
	/// through Invoke, so the page opens after the mode change. Invoke finds LaunchPurchase by its
	/// name string, so renaming the method means changing the string too.
	/// </summary>
	public virtual void ShowPurchase ()
	{
		if (Screen.fullScreen) {
			Screen.fullScreen = !Screen.fullScreen;
			Invoke ("LaunchPurchase", 2);
		} else {
			LaunchPurchase ();
		}
		// Cleared at once so the next GameMenu pass does not open the link again.
		doShowPurchase = false;
	}

	public virtual void LaunchMore ()
	{
		if (Application.isWebPlayer) {
			Application.ExternalEval ("window.open('" + moreLink + "','_blank')");
		} else {
			Application.OpenURL (moreLink);
		}
	}

	/// <summary>
	/// Same fullscreen handling as ShowPurchase, for moreLink; it also closes the More Games
	/// window.
	/// </summary>
	public virtual void ShowMore ()
	{
		if (Screen.fullScreen) {
			Screen.fullScreen = !Screen.fullScreen;
			Invoke ("LaunchMore", 2);
		} else {
			LaunchMore ();
		}
		doShowMore = false;
	}

	public virtual void LaunchRate ()
	{
		if (Application.isWebPlayer) {
			Application.ExternalEval ("window.open('" + rateLink + "','_blank')");
		} else {
			Application.OpenURL (rateLink);
		}
	}

	/// <summary>
	/// Same fullscreen handling as ShowPurchase, for rateLink; it also closes the Rate window.
	/// </summary>
	public virtual void ShowRate ()
	{
		if (Screen.fullScreen) {
			Screen.fullScreen = !Screen.fullScreen;
			Invoke ("LaunchRate", 2);
		} else {
			LaunchRate ();
		}
		doShowRate = false;
	}

	public virtual void LaunchWin ()
	{
		if (Application.isWebPlayer) {
			Application.ExternalEval ("window.open('" + winLink + "','_blank')");
		} else {
			Application.OpenURL (winLink);
		}
	}

	/// <summary>
	/// Same fullscreen handling for winLink, but there is no flag to clear, so it acts once per
	/// click.
	/// </summary>
	public virtual void ShowWin ()
	{
		if (Screen.fullScreen) {
			Screen.fullScreen = !Screen.fullScreen;
			Invoke ("LaunchWin", 2);
		} else {
			LaunchWin ();
		}
	}

	/// <summary>
	/// Draws the More Games window with its lazily allocated ID and registers its bounds for
	/// Contains.
	/// </summary>
	public virtual void InputMore ()
	{
		if (moreWindowID < 0) {
			moreWindowID = GetWindowID ();
		}
		moreWindowRect = GUI.Window (moreWindowID, moreWindowRect, More, "More Games");
		SetGUIRectVisibility (GUIRECTMOREWINDOW, moreWindowRect, true);
	}

	/// <summary>
	/// Fills the window below its title with the image, then sets Dismiss and More either side of
	/// the horizontal centre with a 20-pixel gap, 10 pixels above the bottom. With moreXe 900 the
	/// centre is 450, so Dismiss ends at 440 and More starts at 460.
	/// </summary>
	public virtual void More (int moreWindowID)
	{
		int buttonGap = 20;
		GUI.Box (new Rect (0, moreWindowTitleHeight, moreImageWidth, moreImageHeight), moreImage);
		if (GUI.Button (new Rect (moreXe / 2 - (dismissButton.width + buttonGap / 2), moreYe - (dismissButton.height + 10), dismissButton.width, dismissButton.height), dismissButton)) {
			doShowMore = false;
		}
		if (GUI.Button (new Rect (moreXe / 2 + buttonGap / 2, moreYe - (moreButton.height + 10), moreButton.width, moreButton.height), moreButton)) {
			ShowMore ();
		}
	}

	public virtual void InputTutorial ()
	{
		if (tutorialWindowID < 0) {
			tutorialWindowID = GetWindowID ();
		}
		tutorialWindowRect = GUI.Window (tutorialWindowID, tutorialWindowRect, Tutorial, "Game Tutorial");
		SetGUIRectVisibility (GUIRECTTUTORIALWINDOW, tutorialWindowRect, true);
	}

	/// <summary>
	/// Picks the page image from tutorialFrame and the build flags, draws it, then places the
	/// navigation buttons at half their texture size along the bottom: Previous and the Pro
	/// first-page Close share the left spot, Next and the last-page Close share the right one.
	/// </summary>
	public virtual void Tutorial (int tutorialWindowID)
	{
		int closeW = closeButton.width / 2;
		int closeH = closeButton.height / 2;
		int previousW = previousButton.width / 2;
		int previousH = previousButton.height / 2;
		int nextW = nextButton.width / 2;
		int nextH = nextButton.height / 2;
		// Lite desktop and web builds use the Lite images and Lite mobile builds the mobile Lite
		// ones; Pro builds choose between desktop and mobile, and any other combination keeps the
		// previous image.
		bool isLite = gridClass.features [gridClass.FEATUREBUILDLITE];
		bool isPro = gridClass.features [gridClass.FEATUREBUILDPRO];
		bool isDesktop = gridClass.features [gridClass.FEATUREBUILDDESKTOP];
		bool isWeb = gridClass.features [gridClass.FEATUREBUILDWEB];
		bool isMobile = gridClass.features [gridClass.FEATUREBUILDMOBILE];
		switch (tutorialFrame) {
		case 1:
			if (isLite) {
				if (isDesktop || isWeb) { tutorialImage = tutorialImage1Lite; } else if (isMobile) { tutorialImage = tutorialImage1MobileLite; }
			} else if (isPro) {
				if (isDesktop) { tutorialImage = tutorialImage1Pro; } else if (isMobile) { tutorialImage = tutorialImage1MobilePro; }
			}
			break;
		case 2:
			if (isLite) {
				if (isDesktop || isWeb) { tutorialImage = tutorialImage2Lite; } else if (isMobile) { tutorialImage = tutorialImage2MobileLite; }
			} else if (isPro) {
				if (isDesktop) { tutorialImage = tutorialImage2Pro; } else if (isMobile) { tutorialImage = tutorialImage2MobilePro; }
			}
			break;
		case 3:
			if (isLite) {
				if (isDesktop || isWeb) { tutorialImage = tutorialImage3Lite; } else if (isMobile) { tutorialImage = tutorialImage3MobileLite; }
			} else if (isPro) {
				if (isDesktop) { tutorialImage = tutorialImage3Pro; } else if (isMobile) { tutorialImage = tutorialImage3MobilePro; }
			}
			break;
		case 4:
			if (isLite) {
				if (isDesktop || isWeb) { tutorialImage = tutorialImage4Lite; } else if (isMobile) { tutorialImage = tutorialImage4MobileLite; }
			} else if (isPro) {
				if (isDesktop) { tutorialImage = tutorialImage4Pro; } else if (isMobile) { tutorialImage = tutorialImage4MobilePro; }
			}
			break;
		case 5:
			if (isLite) {
				if (isDesktop || isWeb) { tutorialImage = tutorialImage5Lite; } else if (isMobile) { tutorialImage = tutorialImage5MobileLite; }
			} else if (isPro) {
				if (isDesktop) { tutorialImage = tutorialImage5Pro; } else if (isMobile) { tutorialImage = tutorialImage5MobilePro; }
			}
			break;
		default:
			Debug.LogError ("GUI.Tutorial: Invalid tutorialFrame: " + tutorialFrame);
			break;
		}
		GUI.Box (new Rect (0, tutorialWindowTitleHeight, tutorialImageWidth, tutorialImageHeight), tutorialImage);
		// Closing returns to the main menu only when no game runs, so a tutorial opened during a
		// game simply disappears.
		if (tutorialFrame == 1 && isPro && GUI.Button (new Rect (5, tutorialYe - (closeH + 5), closeW, closeH), closeButton)) {
			doShowTutorial = false;
			if (!doGame) {
				doShowMenu = true;
			}
		} else if (tutorialFrame == 5 && GUI.Button (new Rect (tutorialXe - (closeW + 5), tutorialYe - (closeH + 5), closeW, closeH), closeButton)) {
			doShowTutorial = false;
			if (!doGame) {
				doShowMenu = true;
			}
		}
		// Next appears only before the last page and Previous only after the first, so these
		// buttons keep tutorialFrame within 1 to tutorialFrameCount.
		if (tutorialFrame < tutorialFrameCount && GUI.Button (new Rect (tutorialXe - (nextW + 5), tutorialYe - (nextH + 5), nextW, nextH), nextButton)) {
			tutorialFrame++;
		}
		if (tutorialFrame > 1 && GUI.Button (new Rect (5, tutorialYe - (previousH + 5), previousW, previousH), previousButton)) {
			tutorialFrame--;
		}
	}

	/// <summary>
	/// Draws the Rate window with its lazily allocated ID and registers its bounds.
	/// </summary>
	public virtual void InputRate ()
	{
		if (rateWindowID < 0) {
			rateWindowID = GetWindowID ();
		}
		rateWindowRect = GUI.Window (rateWindowID, rateWindowRect, Rate, "Rate Game");
		SetGUIRectVisibility (GUIRECTRATEWINDOW, rateWindowRect, true);
	}

	/// <summary>
	/// Same layout as More: with rateXe 768 the centre is 384, so Dismiss ends at 374 and the rate
	/// button starts at 394.
	/// </summary>
	public virtual void Rate (int rateWindowID)
	{
		int buttonGap = 20;
		GUI.Box (new Rect (0, rateWindowTitleHeight, rateImageWidth, rateImageHeight), rateImage);
		if (GUI.Button (new Rect (rateXe / 2 - (dismissButton.width + buttonGap / 2), rateYe - (dismissButton.height + 10), dismissButton.width, dismissButton.height), dismissButton)) {
			doShowRate = false;
		}
		if (GUI.Button (new Rect (rateXe / 2 + buttonGap / 2, rateYe - (rateButton.height + 10), rateButton.width, rateButton.height), rateButton)) {
			ShowRate ();
		}
	}

	/// <summary>
	/// Draws the pause window; InputGUI calls it through ShowGamePaused only while paused on an
	/// unwon game.
	/// </summary>
	public virtual void InputPause ()
	{
		if (pauseWindowID < 0) {
			pauseWindowID = GetWindowID ();
		}
		pauseWindowRect = GUI.Window (pauseWindowID, pauseWindowRect, Pause, "Game Paused");
		SetGUIRectVisibility (GUIRECTPAUSEWINDOW, pauseWindowRect, true);
	}

	/// <summary>
	/// One centred button under the image closes the pause window and resumes the clock; after a
	/// win it calls DoPause(true) instead, keeping the clock frozen and relabelling the timer
	/// button.
	/// </summary>
	public virtual void Pause (int pauseWindowID)
	{
		GUI.Box (new Rect (0, pauseWindowTitleHeight, pauseImageWidth, pauseImageHeight), pauseImage);
		if (GUI.Button (new Rect (pauseXe / 2 - pauseButton.width / 2, pauseYe - (pauseButton.height + 10), pauseButton.width, pauseButton.height), pauseButton)) {
			doShowPause = false;
			if (GridClass.gameWon) {
				timerPause = true;
			} else {
				timerPause = false;
			}
			DoPause (timerPause);
		}
	}

	/// <summary>
	/// Draws the win window while doGameWon is set and hides its slot otherwise.
	/// </summary>
	public virtual void InputWin ()
	{
		if (doGameWon) {
			if (winWindowID < 0) {
				winWindowID = GetWindowID ();
			}
			winWindowRect = GUI.Window (winWindowID, winWindowRect, Win, winText);
			SetGUIRectVisibility (GUIRECTWINWINDOW, winWindowRect, true);
		} else {
			SetGUIRectVisibility (GUIRECTWINWINDOW, winWindowRect, false);
		}
	}

	/// <summary>
	/// Draws the results over the win image and offers Dismiss plus Facebook and Twitter buttons,
	/// or a single Close button in browser builds. Sharing copies a summary to
	/// ClipboardClass.clipBoard and opens the matching link. Any way out offers the marketing
	/// window to unregistered users of builds with the buy feature.
	/// </summary>
	public virtual void Win (int winWindowID)
	{
		int buttonGap = 20;
		int dismissX;
		int facebookX;
		int twitterX;
		string resultText;
		GUIStyle resultStyle;
		Rect resultRect;
		string autoNotesState;
		string errorDetectionState;
		string autoNotesPrefix;
		string errorDetectionPrefix;
		string clipText;
		GUI.Box (new Rect (0, winWindowTitleHeight, winImageWidth, winImageHeight), winImage);
		resultStyle = new GUIStyle ();
		// Font size follows the image width: a 768-wide image gives 768 / 50 = 15, because the
		// division is done on integers before FloorToInt.
		resultStyle.fontSize = Mathf.FloorToInt (winImage.width / 50);
		resultStyle.alignment = TextAnchor.MiddleCenter;
		// Text box covering the middle three quarters of the width and one fifth of the height
		// from three fifths down; for a 768 by 512 image that is x 96, y 302, 576 by 102.
		resultRect = new Rect (winImage.width * 1 / 8, winImage.height * 3 / 5 - 5, winImage.width * 3 / 4, winImage.height / 5);
		// These read the used* flags, which GameSettings only ever sets to true, not the current
		// doAutoNotes and doErrorDetection settings.
		if (GridClass.usedAutoNotes) {
			autoNotesState = "On";
			autoNotesPrefix = "";
		} else {
			autoNotesState = "Off";
			autoNotesPrefix = "no ";
		}
		if (GridClass.usedErrorDetection) {
			errorDetectionState = "On";
			errorDetectionPrefix = "";
		} else {
			errorDetectionState = "Off";
			errorDetectionPrefix = "no ";
		}
		resultText = "Congratulations!\nYou completed " + GridClass.ProductName () + " with a time of: " + textTime + "\nat Game Level: " + GAMENAME [GAMETYPE] + ", with Auto Notes: " + autoNotesState + " and Error Detection: " + errorDetectionState + ".\n";
		// The clipboard hint is left out of browser builds, which get no sharing buttons.
		if (!gridClass.features [gridClass.FEATUREBUILDWEB]) {
			resultText += " Use the buttons below to go to Facebook or Twitter,\nthen right-click and Paste your clipboard results.";
		}
		GUI.Label (resultRect, resultText, resultStyle);
		// The Facebook button is centred on winImageWidth / 2; Dismiss sits 20 pixels to its left
		// and Twitter 20 pixels to its right.
		facebookX = winImageWidth / 2 - winFacebookButton.width / 2;
		dismissX = facebookX - buttonGap - dismissButton.width;
		twitterX = facebookX + winTwitterButton.width + buttonGap;
		// Browser builds get only a Close button in the centre spot; other builds get Dismiss
		// beside the two sharing buttons.
		if (!gridClass.features [gridClass.FEATUREBUILDWEB]) {
			if (GUI.Button (new Rect (dismissX, winImageHeight - (dismissButton.height + 10), dismissButton.width, dismissButton.height), dismissButton)) {
				doGameWon = false;
				if (gridClass.features [gridClass.FEATUREBUYNOW] && !GridClass.isRegistered) {
					doShowMarketing = true;
				}
			}
		} else if (GUI.Button (new Rect (facebookX, winImageHeight - (closeButton.height + 10), closeButton.width, closeButton.height), closeButton)) {
			doGameWon = false;
			if (gridClass.features [gridClass.FEATUREBUYNOW] && !GridClass.isRegistered) {
				doShowMarketing = true;
			}
		}
		// winLink is set before ShowWin because LaunchWin may run later through Invoke and reads
		// it then; the summary goes to the clipboard for the user to paste.
		if (!gridClass.features [gridClass.FEATUREBUILDWEB] && GUI.Button (new Rect (facebookX, winImageHeight - (winFacebookButton.height + 10), winFacebookButton.width, winFacebookButton.height), winFacebookButton)) {
			winLink = winLinkFacebook;
			clipText = "I just completed " + GridClass.ProductName () + " with a time of " + textTime + " at Game Level: " + GAMENAME [GAMETYPE] + ", with " + autoNotesPrefix + "Auto Notes and " + errorDetectionPrefix + "Error Detection." + "  Take the 3D Sudoku challenge at puzzlecube.example";
			ClipboardClass.clipBoard = clipText;
			ShowWin ();
			if (gridClass.features [gridClass.FEATUREBUYNOW] && !GridClass.isRegistered) {
				doShowMarketing = true;
			}
		}
		if (!gridClass.features [gridClass.FEATUREBUILDWEB] && GUI.Button (new Rect (twitterX, winImageHeight - (winTwitterButton.height + 10), winTwitterButton.width, winTwitterButton.height), winTwitterButton)) {
			winLink = winLinkTwitter;
			// Shorter summary than the Facebook one, with a hashtag and an @-handle.
			clipText = "I won the " + GAMENAME [GAMETYPE] + " level @PuzzleCube in " + textTime + " with " + autoNotesPrefix + "AutoNotes and " + errorDetectionPrefix + "ErrorDetection." + " Take the 3D #Sudoku challenge puzzlecube.example";
			ClipboardClass.clipBoard = clipText;
			ShowWin ();
			if (gridClass.features [gridClass.FEATUREBUYNOW] && !GridClass.isRegistered) {
				doShowMarketing = true;
			}
		}
	}

	/// <summary>
	/// Draws the About window with its lazily allocated ID and registers its bounds.
	/// </summary>
	public virtual void ShowAboutGame ()
	{
		if (aboutGameWindowID < 0) {
			aboutGameWindowID = GetWindowID ();
		}
		aboutGameWindowRect = GUI.Window (aboutGameWindowID, aboutGameWindowRect, GameAbout, "About " + GridClass.ProductName ());
		SetGUIRectVisibility (GUIRECTABOUTWINDOW, aboutGameWindowRect, true);
	}

	/// <summary>
	/// Shows the icon, then the Pro or Lite logo chosen by GridClass.fullVersion, then the
	/// gameAbout text from RefreshAboutGame in a word-wrapping box that starts at the logo's y.
	/// </summary>
	public virtual void GameAbout (int aboutGameWindowID)
	{
		GUI.Label (new Rect (72, 15, 64, 64), iconAbout);
		if (GridClass.fullVersion) {
			GUI.Label (new Rect (8, 80, 195, 31), logoProAbout);
		} else {
			GUI.Label (new Rect (5, 80, 195, 31), logoLiteAbout);
		}
		GUI.Box (new Rect (5, 80, 195, 240), gameAbout, textStyle);
	}

	/// <summary>
	/// Titles the window with GridClass.product plus the Pro suffix; InputGUI calls it while
	/// doShowUpSell is set.
	/// </summary>
	public virtual void ShowUpSell ()
	{
		if (upSellWindowID < 0) {
			upSellWindowID = GetWindowID ();
		}
		upSellWindowRect = GUI.Window (upSellWindowID, upSellWindowRect, UpSell, "Get " + GridClass.product + GridClass.productSuffixPro + "!");
	}

	/// <summary>
	/// The buy button opens the purchase link but leaves the window open; only the dismiss button
	/// clears doShowUpSell.
	/// </summary>
	public virtual void UpSell (int upSellWindowID)
	{
		GUI.Label (new Rect (72, 15, 64, 64), iconAbout);
		GUI.Label (new Rect (8, 80, 195, 31), logoProAbout);
		GUI.Box (new Rect (5, 120, 195, 325), upSellText, textStyle);
		if (GUI.Button (new Rect (27, 230, 150, 56), upSellButton)) {
			ShowPurchase ();
		}
		if (GUI.Button (new Rect (52, 290, 100, 37), upSellDismissButton)) {
			doShowUpSell = false;
		}
	}

	/// <summary>
	/// Scales a texture to the target size, optionally keeping its aspect ratio by shrinking one
	/// side. A 1024 by 512 image (aspect 2) aimed at 768 by 512 (aspect 1.5) keeps the width and
	/// gets height floor(768 / 2) = 384, so it becomes 768 by 384.
	/// </summary>
	public virtual Texture2D ResizeImage (Texture2D image, int aWidth, int aHeight, bool maintainAspectRatio)
	{
		int newWidth = image.width;
		int newHeight = image.height;
		float imageAspect;
		float targetAspect;
		bool doResize = false;
		bool mipmap = false;
		bool highQuality = false;
		// Adding 0f forces float division; with integers 1024 / 512 and 768 / 512 would give 2 and
		// 1, and 800 / 512 would also give 1, hiding aspect differences.
		imageAspect = (image.width + 0f) / (image.height + 0f);
		targetAspect = (aWidth + 0f) / (aHeight + 0f);
		if (image.width != aWidth) {
			newWidth = aWidth;
			doResize = true;
		}
		if (image.height != aHeight) {
			newHeight = aHeight;
			doResize = true;
		}
		if (doResize) {
			if (maintainAspectRatio && imageAspect != targetAspect) {
				// A wider target keeps the requested height and narrows the width; otherwise the
				// width is kept and the height reduced.
				if (targetAspect > imageAspect) {
					newWidth = Mathf.FloorToInt (imageAspect * aHeight);
				} else {
					newHeight = Mathf.FloorToInt (aWidth / imageAspect);
				}
			}
			// Works on the passed texture in place, compressing it and uploading it with Apply,
			// and returns the same object.
			image.Resize (newWidth, newHeight, TextureFormat.ARGB32, mipmap);
			image.Compress (highQuality);
			image.Apply ();
		}
		return image;
	}

	/// <summary>
	/// Coroutine that downloads url into the given texture and reports through success whether it
	/// arrived.
	/// </summary>
	public virtual IEnumerator GetWebImage (string url, Texture2D image, int timeoutSeconds, Action<bool> success)
	{
		WWW www = new WWW (url);
		int count = 0;
		// Reports false first, so the caller's flag reads false while the download is pending or
		// if it fails.
		success (false);
		// With a positive timeout it polls once a second and stops after timeoutSeconds checks;
		// with 0 or less it waits on the request with no limit.
		if (timeoutSeconds > 0) {
			while (!www.isDone) {
				yield return new WaitForSeconds (1);
				count++;
				Debug.Log ("GUI.GetWebImage: Waited " + count + " of " + timeoutSeconds + " seconds");
				if (timeoutSeconds > 0 && count >= timeoutSeconds) {
					Debug.LogError ("GUI.GetWebImage: Timed out after " + count + " seconds waiting for URL: " + url);
					break;
				}
			}
		} else {
			yield return www;
		}
		// After a timeout isDone is still false, so the texture is left as it was and the flag
		// stays false.
		if (www.isDone && string.IsNullOrEmpty (www.error)) {
			www.LoadImageIntoTexture (image);
			success (true);
			Debug.Log ("GUI.GetWebImage: Image Loaded after " + count + " seconds, URL: " + url);
		} else {
			Debug.LogError ("GUI.GetWebImage: Continue though image not loaded yet after " + count + " seconds waiting for URL: " + url);
		}
		// Releases the request on every path, loaded or not.
		www.Dispose ();
	}

	/// <summary>
	/// Draws the marketing window with its lazily allocated ID and registers its bounds.
	/// </summary>
	public virtual void ShowMarketing ()
	{
		if (marketingWindowID < 0) {
			marketingWindowID = GetWindowID ();
		}
		marketingWindowRect = GUI.Window (marketingWindowID, marketingWindowRect, Marketing, "Get Real Sudoku3D Pro!");
		SetGUIRectVisibility (GUIRECTMARKETINGWINDOW, marketingWindowRect, true);
	}

	/// <summary>
	/// Centres the rate button under the image with Dismiss 20 pixels to its left and the upgrade
	/// button 20 pixels to its right, all 10 pixels above the bottom; only Dismiss closes the
	/// window.
	/// </summary>
	public virtual void Marketing (int marketingWindowID)
	{
		int buttonGap = 20;
		int dismissX;
		int rateX;
		int marketingX;
		rateX = marketingImageWidth / 2 - rateButton.width / 2;
		dismissX = rateX - buttonGap - dismissButton.width;
		marketingX = rateX + rateButton.width + buttonGap;
		GUI.Box (new Rect (0, marketingWindowTitleHeight, marketingImageWidth, marketingImageHeight), marketingImage);
		if (GUI.Button (new Rect (dismissX, marketingImageHeight - (dismissButton.height + 10), dismissButton.width, dismissButton.height), dismissButton)) {
			doShowMarketing = false;
		}
		if (GUI.Button (new Rect (rateX, marketingImageHeight - (rateButton.height + 10), rateButton.width, rateButton.height), rateButton)) {
			ShowRate ();
		}
		if (GUI.Button (new Rect (marketingX, marketingImageHeight - (marketingButton.height + 10), marketingButton.width, marketingButton.height), marketingButton)) {
			ShowPurchase ();
		}
	}

	/// <summary>
	/// Draws the Settings window with its lazily allocated ID and registers its bounds.
	/// </summary>
	public virtual void InputSettings ()
	{
		if (settingsWindowID < 0) {
			settingsWindowID = GetWindowID ();
		}
		settingsWindowRect = GUI.Window (settingsWindowID, settingsWindowRect, GameSettings, "Settings");
		SetGUIRectVisibility (GUIRECTSETTINGSWINDOW, settingsWindowRect, true);
	}

	/// <summary>
	/// Each button label names what a click will do, so the text is worked out from the current
	/// setting before drawing, and every change also closes the main menu.
	/// </summary>
	public virtual void GameSettings (int settingsWindowID)
	{
		if (showTimer) {
			timerText = timerHide;
		} else {
			timerText = timerShow;
		}
		if (gridClass.features [gridClass.FEATURETIMER] && GUI.Button (new Rect (5, 20, 130, 40), timerText)) {
			showTimer = !showTimer;
			doShowMenu = false;
		}
		// When the timer button has just closed the menu, the shortcuts height moves by 60 pixels,
		// the space the timer label and pause button take there.
		if (!doShowMenu) {
			if (showTimer) {
				timerText = timerHide;
				shortcutsWindowRectH += 60;
			} else {
				timerText = timerShow;
				shortcutsWindowRectH -= 60;
			}
		}
		if (GridClass.doAutoNotes) {
			autoNotesText = autoNotesHide;
		} else {
			autoNotesText = autoNotesShow;
		}
		// Switching auto notes on sets the sticky usedAutoNotes flag reported in the win summary,
		// passes the new setting to SetAllAutoNotes and, during a game, forces notes visible so
		// the new notes show.
		if (gridClass.features [gridClass.FEATUREAUTONOTES] && GUI.Button (new Rect (5, 60, 130, 40), autoNotesText)) {
			GridClass.doAutoNotes = !GridClass.doAutoNotes;
			if (GridClass.doAutoNotes) {
				GridClass.usedAutoNotes = true;
			}
			doShowMenu = false;
			gridClass.SetAllAutoNotes (GridClass.doAutoNotes);
			if (GridClass.doAutoNotes) {
				doShowNotes = true;
				if (doGame) {
					gridClass.SetNotesVisibility (doShowNotes);
				}
			}
		}
		if (GridClass.doAutoNotes) {
			autoNotesText = autoNotesHide;
		} else {
			autoNotesText = autoNotesShow;
		}
		if (GridClass.doErrorDetection) {
			errorDetectionText = errorDetectionHide;
		} else {
			errorDetectionText = errorDetectionShow;
		}
		// Switching error detection on sets the sticky usedErrorDetection flag, and either way the
		// new setting goes to SetAllErrors.
		if (gridClass.features [gridClass.FEATUREERRORS] && GUI.Button (new Rect (5, 100, 130, 40), errorDetectionText)) {
			GridClass.doErrorDetection = !GridClass.doErrorDetection;
			if (GridClass.doErrorDetection) {
				GridClass.usedErrorDetection = true;
			}
			doShowMenu = false;
			gridClass.SetAllErrors (GridClass.doErrorDetection);
		}
		// The label offers the opposite of the current state: with doLeveller on it reads Free
		// Tilt.
		if (GridClass.doLeveller) {
			keepLevelText = keepLevelFalse;
		} else {
			keepLevelText = keepLevelTrue;
		}
		if (gridClass.features [gridClass.FEATURETILT] && GUI.Button (new Rect (5, 140, 130, 40), keepLevelText)) {
			doShowMenu = false;
			gridClass.SetLeveller (!GridClass.doLeveller);
		}
	}

	/// <summary>
	/// Draws the Help window with its lazily allocated ID and registers its bounds.
	/// </summary>
	public virtual void InputHelp ()
	{
		if (helpWindowID < 0) {
			helpWindowID = GetWindowID ();
		}
		helpWindowRect = GUI.Window (helpWindowID, helpWindowRect, GameHelp, "Help");
		SetGUIRectVisibility (GUIRECTHELPWINDOW, helpWindowRect, true);
	}

	/// <summary>
	/// Sets the tutorial flag and closes the menu; when showing, it restarts at page 1 and draws
	/// the window at once. tutored is set either way, so InputGUI's automatic first show happens
	/// once.
	/// </summary>
	public virtual void DoShowTutorial (bool show)
	{
		doShowTutorial = show;
		doShowMenu = false;
		if (doShowTutorial) {
			tutorialFrame = 1;
			InputTutorial ();
		}
		tutored = true;
	}

	/// <summary>
	/// The Tutorial button flips the flag and routes through DoShowTutorial; both buttons close the
	/// help panel afterwards.
	/// </summary>
	public virtual void GameHelp (int helpWindowID)
	{
		if (gridClass.features [gridClass.FEATUREHELP] && GUI.Button (new Rect (5, 20, 130, 40), "Tutorial")) {
			doShowTutorial = !doShowTutorial;
			DoShowTutorial (doShowTutorial);
			doShowHelp = false;
		}
		if (gridClass.features [gridClass.FEATUREHELP] && GUI.Button (new Rect (5, 60, 130, 40), "Online Help")) {
			doShowInstructions = true;
			if (doShowInstructions) {
				LaunchHelp ();
			}
			doShowHelp = false;
		}
	}

	/// <summary>
	/// Draws the Play Game window with its lazily allocated ID; its rectangle comes from Init.
	/// </summary>
	public virtual void InputPlayGame ()
	{
		if (playWindowID < 0) {
			playWindowID = GetWindowID ();
		}
		playWindowRect = GUI.Window (playWindowID, playWindowRect, PlayGame, "Play Game");
		SetGUIRectVisibility (GUIRECTPLAYWINDOW, playWindowRect, true);
	}

	/// <summary>
	/// Stacks four buttons buttonH apart under the window header: with header 15, border 5 and
	/// height 40 they sit at y 20, 60, 100 and 140.
	/// </summary>
	public virtual void PlayGame (int playWindowID)
	{
		int buttonCount = 0;
		int buttonX = 0;
		int buttonY = 0;
		int gameLaunch;
		GUI.enabled = true;
		buttonX = buttonB;
		buttonCount++;
		buttonY = windowHeaderH + buttonB + (buttonCount - 1) * buttonH;
		// Easy is open to everyone; Medium and Hard open the up-sell window instead when the build
		// sells upgrades and the user is not registered.
		if (GUI.Button (new Rect (buttonX, buttonY, buttonW, buttonH), GAMENAME [EASY] + " Game")) {
			GAMETYPE = EASY;
			// A fresh start when no game runs; otherwise GAMEANOTHER makes StartGame stop the
			// running game first.
			if (!doGame) {
				gameLaunch = GridClass.GAMESTART;
			} else {
				gameLaunch = GridClass.GAMEANOTHER;
			}
			StartGame (gameLaunch);
		}
		buttonCount++;
		buttonY = windowHeaderH + buttonB + (buttonCount - 1) * buttonH;
		if (GUI.Button (new Rect (buttonX, buttonY, buttonW, buttonH), GAMENAME [MEDIUM] + " Game")) {
			if (gridClass.features [gridClass.FEATUREBUYNOW] && !GridClass.isRegistered) {
				doShowUpSell = true;
			} else {
				GAMETYPE = MEDIUM;
				if (!doGame) {
					gameLaunch = GridClass.GAMESTART;
				} else {
					gameLaunch = GridClass.GAMEANOTHER;
				}
				StartGame (gameLaunch);
			}
		}
		buttonCount++;
		buttonY = windowHeaderH + buttonB + (buttonCount - 1) * buttonH;
		if (GUI.Button (new Rect (buttonX, buttonY, buttonW, buttonH), GAMENAME [HARD] + " Game")) {
			if (gridClass.features [gridClass.FEATUREBUYNOW] && !GridClass.isRegistered) {
				doShowUpSell = true;
			} else {
				GAMETYPE = HARD;
				if (!doGame) {
					gameLaunch = GridClass.GAMESTART;
				} else {
					gameLaunch = GridClass.GAMEANOTHER;
				}
				StartGame (gameLaunch);
			}
		}
		// Restart is greyed out unless a game runs; GUI.enabled is set back to true afterwards so
		// later GUI calls in this event are not disabled.
		GUI.enabled = doGame;
		buttonCount++;
		buttonY = windowHeaderH + buttonB + (buttonCount - 1) * buttonH;
		if (GUI.Button (new Rect (buttonX, buttonY, buttonW, buttonH), "Restart Game")) {
			gameLaunch = GridClass.GAMERESTART;
			StartGame (gameLaunch);
		}
		GUI.enabled = true;
	}

	/// <summary>
	/// Rebuilds the rectangle every call from Screen.width, so the window stays against the right
	/// edge after a resize, using the height Shortcuts left.
	/// </summary>
	public virtual void InputShortcuts ()
	{
		if (doInputShortcuts) {
			shortcutsWindowRectX = Screen.width - shortcutsWindowRectW;
			shortcutsWindowRect = new Rect (shortcutsWindowRectX, shortcutsWindowRectY, shortcutsWindowRectW, shortcutsWindowRectH);
			if (shortcutsWindowID < 0) {
				shortcutsWindowID = GetWindowID ();
			}
			shortcutsWindowRect = GUI.Window (shortcutsWindowID, shortcutsWindowRect, Shortcuts, "Shortcuts");
			SetGUIRectVisibility (GUIRECTSHORTCUTSWINDOW, shortcutsWindowRect, true);
		} else {
			SetGUIRectVisibility (GUIRECTSHORTCUTSWINDOW, shortcutsWindowRect, false);
		}
	}

	/// <summary>
	/// Stacks the shortcut controls: the timer label and pause button take 60 pixels (40 + 20) when
	/// shown, then Fullscreen and Tilt follow 40 apart. The height is recomputed on each call, and
	/// when fullscreen is unavailable the shortened rectangle is registered again so Contains
	/// matches it.
	/// </summary>
	public virtual void Shortcuts (int shortcutsWindowID)
	{
		int shortcutW = 100;
		int shortcutH = 40;
		int shortcutX = 5;
		int shortcutOffset = 0;
		int shortcutTop = 20;
		shortcutsWindowRectH = 165;
		if (gridClass.features [gridClass.FEATURETIMER] && showTimer) {
			ShowTimer ();
			shortcutOffset += shortcutH + shortcutH / 2;
		} else {
			shortcutsWindowRectH = 105;
		}
		if (gridClass.features [gridClass.FEATUREFULLSCREEN]) {
			if (Screen.fullScreen) {
				fullscreenText = fullscreenFalse;
			} else {
				fullscreenText = fullscreenTrue;
			}
			if (GUI.Button (new Rect (shortcutX, shortcutTop + shortcutOffset, shortcutW, shortcutH), fullscreenText)) {
				Screen.fullScreen = !Screen.fullScreen;
			}
			shortcutOffset += shortcutH;
		} else {
			shortcutsWindowRectH -= shortcutH;
			shortcutsWindowRect.height = shortcutsWindowRectH;
			SetGUIRectVisibility (GUIRECTSHORTCUTSWINDOW, shortcutsWindowRect, true);
		}
		if (GridClass.doLeveller) {
			keepLevelText = keepLevelFalse;
		} else {
			keepLevelText = keepLevelTrue;
		}
		if (gridClass.features [gridClass.FEATURETILT] && GUI.Button (new Rect (shortcutX, shortcutTop + shortcutOffset, shortcutW, shortcutH), keepLevelText)) {
			gridClass.SetLeveller (!GridClass.doLeveller);
		}
	}

	/// <summary>
	/// Draws the running clock and its pause button inside the shortcuts window and registers the
	/// label's bounds.
	/// </summary>
	public virtual void ShowTimer ()
	{
		int labelW = 100;
		int labelH = 40;
		int labelX = 5;
		int labelOffset = 0;
		int labelTop = 20;
		int hours = 0;
		int minutes = 0;
		int seconds = 0;
		float remainder = 0;
		if (showTimer) {
			// While paused the text is not recomputed, so the label keeps the time at which the
			// pause began.
			if (!timerPause) {
				guiTime = Time.time - startTime - pauseTime;
				if (debugTimer) {
					guiTime = debugTimeSeconds;
				}
				// Example: guiTime 3725.4 gives hours 1, remainder 125.4, minutes 2, remainder 5.4
				// and seconds 5, shown as 01:02:05.
				hours = (int)(guiTime / 3600);
				remainder = guiTime - hours * 3600;
				minutes = (int)(remainder / 60);
				remainder -= minutes * 60;
				seconds = (int)(remainder % 60);
				textTime = string.Format ("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
			}
			// The label is shifted right by a quarter of its width, to x 30, above the pause
			// button at y 40.
			timerLabelRect = new Rect (labelX + labelW / 4, labelTop + labelOffset, labelW, labelH);
			GUI.Label (timerLabelRect, textTime);
			SetGUIRectVisibility (GUIRECTTIMERLABEL, timerLabelRect, true);
			labelOffset += labelH / 2;
			if (GUI.Button (new Rect (labelX, labelTop + labelOffset, labelW, labelH), timerPauseText)) {
				// A won game forces the toggle back to paused, so the clock cannot be restarted
				// after winning.
				timerPause = !timerPause;
				if (GridClass.gameWon) {
					timerPause = true;
				}
				DoPause (timerPause);
			}
		} else {
			SetGUIRectVisibility (GUIRECTTIMERLABEL, timerLabelRect, false);
		}
	}

	/// <summary>
	/// Pausing records when the pause began and shows the pause window; resuming adds the pause
	/// length to pauseTime so the clock skips it.
	/// </summary>
	public virtual void DoPause (bool pause)
	{
		if (pause) {
			// After a win no pause start is recorded and the button reads Game Won.
			if (GridClass.gameWon) {
				timerPauseText = "Game Won";
			} else {
				pauseStartTime = Time.time;
				timerPauseText = "Resume";
			}
			GridClass.gamePaused = true;
			doShowPause = true;
		} else if (!GridClass.gameWon) {
			if (pauseStartTime != 0) {
				pauseEndTime = Time.time;
				pauseTime += pauseEndTime - pauseStartTime;
				pauseStartTime = 0;
			}
			timerPauseText = "Pause";
			GridClass.gamePaused = false;
			doShowPause = false;
		}
	}

	/// <summary>
	/// Draws a bottom-centred row of n + 1 square buttons: slot 0 is '*' for auto-fill, drawn only
	/// with auto notes on but always keeping its space, then 1 to n. With n 9, buttonH 40 and a
	/// 1024-wide screen the row starts at x 312 and is 400 wide.
	/// </summary>
	public virtual void InputNumbers ()
	{
		int number = -1;
		CubeClass cube = null;
		int vScreenHeight = Screen.height;
		int vScreenWidth = Screen.width;
		int hButton = buttonH;
		int wButton = buttonH;
		int spacing = 0;
		int xo = 0;
		int yo = 0;
		int xInc = 0;
		string label = null;
		int rectX = 0;
		int rectY = 0;
		int rectW = 0;
		int rectH = 0;
		if (doInputNumbers) {
			xo = vScreenWidth / 2 - (n + 1) * (wButton + spacing) / 2;
			yo = vScreenHeight - (spacing + hButton);
			rectX = xo;
			rectY = yo;
			for (int i = 0; i <= n; i++) {
				if (i == 0) {
					if (GridClass.doAutoNotes) {
						label = "*";
					}
				} else {
					label = "" + i;
				}
				// Clicks while timerPause is set are drawn but ignored; number stays -1 when
				// nothing was pressed.
				if (i == 0 && GridClass.doAutoNotes || i > 0) {
					Rect buttonRect = new Rect (xo + xInc, yo, wButton, hButton);
					if (GUI.Button (buttonRect, label) && !timerPause) {
						number = i;
					}
				}
				xInc += spacing + wButton;
			}
			// A digit sets the selected cube's number and does nothing without a selection; '*'
			// asks the grid to auto-fill.
			if (number > 0 && GridClass.selectedCube != null) {
				cube = (CubeClass)GridClass.selectedCube.GetComponent (typeof(CubeClass));
				cube.SetNumber (number);
			} else if (number == 0) {
				gridClass.SetAutoFill ();
			}
			// After the loop xInc is (n + 1) * 40, so for n 9 the registered width is 440.
			rectW = xInc + (spacing + wButton);
			rectH = hButton;
			inputNumbersRect = new Rect (rectX, rectY, rectW, rectH);
			SetGUIRectVisibility (GUIRECTNUMBERSINPUT, inputNumbersRect, true);
		} else {
			SetGUIRectVisibility (GUIRECTNUMBERSINPUT, inputNumbersRect, false);
		}
	}

	/// <summary>
	/// Draws the notes panel in the bottom-right corner: a Show/Hide Notes bar above an nSqrt by
	/// nSqrt block of note buttons that add a manual note to the selected cube.
	/// </summary>
	public virtual void InputNotes ()
	{
		int note = 0;
		CubeClass cube = null;
		int vScreenHeight = Screen.height;
		int vScreenWidth = Screen.width;
		int hButton = buttonH;
		int wButton = buttonH;
		int spacing = 0;
		int xo = 0;
		int yo = 0;
		int xInc = 0;
		int yInc = 0;
		string showNotesText = "Show Notes";
		string hideNotesText = "Hide Notes";
		string notesText = null;
		int rectX = 0;
		int rectY = 0;
		int rectW = 0;
		int rectH = 0;
		if (doInputNotes) {
			// For n 9, nSqrt 3 and 40-pixel buttons the panel starts 120 pixels from the right
			// edge and 160 from the bottom: a 120-wide bar over three rows of three buttons.
			xo = (int)(vScreenWidth - n / nSqrt * (wButton + spacing));
			yo = (int)(vScreenHeight - (n / nSqrt + 1) * (hButton + spacing));
			rectX = xo;
			rectY = yo;
			if (doShowNotes) {
				notesText = hideNotesText;
			} else {
				notesText = showNotesText;
			}
			// The Show/Hide bar needs the notes feature; the note buttons below are drawn either
			// way.
			if (gridClass.features [gridClass.FEATURENOTES] && GUI.Button (new Rect (xo, yo, Mathf.FloorToInt (n / nSqrt * (wButton + spacing)), hButton), notesText) && !timerPause) {
				doShowNotes = !doShowNotes;
				gridClass.SetNotesVisibility (doShowNotes);
			}
			yo += spacing + hButton;
			for (int i = 1; i <= n; i++) {
				if (GUI.Button (new Rect (xo + xInc, yo + yInc, wButton, hButton), "" + i) && !timerPause) {
					note = i;
				}
				// i % nSqrt uses the float root, so with nSqrt 3 the row wraps after 3, 6 and 9.
				if (i % nSqrt == 0) {
					xInc = 0;
					yInc += spacing + hButton;
				} else {
					xInc += spacing + wButton;
				}
			}
			// A chosen note goes to the selected cube as manual input; nothing happens without a
			// selection.
			if (note != 0 && GridClass.selectedCube != null) {
				cube = (CubeClass)GridClass.selectedCube.GetComponent (typeof(CubeClass));
				cube.SetNote (note, CubeClass.INPUT_MANUAL);
			}
			// Registered bounds for the example: 3 * 40 = 120 wide and 3 * 40 + 40 = 160 high.
			rectW = (int)(nSqrt * (spacing + wButton));
			rectH = (int)(nSqrt * (spacing + hButton) + hButton);
			inputNotesRect = new Rect (rectX, rectY, rectW, rectH);
			SetGUIRectVisibility (GUIRECTNOTESINPUT, inputNotesRect, true);
		} else {
			SetGUIRectVisibility (GUIRECTNOTESINPUT, inputNotesRect, false);
		}
	}

	/// <summary>
	/// Coroutine started by Awake. Unity runs it at once up to the first download, so the slots,
	/// menu layout and More window exist before Start. The code between the two downloads runs only
	/// once the first finishes or times out, and the rest after the second, each wait being at most
	/// 5 seconds.
	/// </summary>
	public virtual IEnumerator Main ()
	{
		// Needs GameObjects named Grid and Helper carrying GridClass, ClipboardClass and Popup; if
		// one is missing, Find returns null and the next GetComponent throws.
		grid = GameObject.Find ("Grid");
		gridClass = (GridClass)grid.GetComponent (typeof(GridClass));
		helper = GameObject.Find ("Helper");
		clipboardHelper = (ClipboardClass)helper.GetComponent (typeof(ClipboardClass));
		popup = (Popup)helper.GetComponent (typeof(Popup));
	
		n = GridClass.n;
	
		// Numbers the slots 1 to 20 in order, then sizes both arrays to 21 so the 1-based numbers
		// fit.
		GUIRECTMAINMENUBUTTON = ++guiRectCount;
		GUIRECTMAINMENUWINDOW = ++guiRectCount;
		GUIRECTPLAYWINDOW = ++guiRectCount;
		GUIRECTSAVEWINDOW = ++guiRectCount;
		GUIRECTLOADWINDOW = ++guiRectCount;
		GUIRECTSETTINGSWINDOW = ++guiRectCount;
		GUIRECTHELPWINDOW = ++guiRectCount;
		GUIRECTTUTORIALWINDOW = ++guiRectCount;
		GUIRECTREGWINDOW = ++guiRectCount; // never used
		GUIRECTMOREWINDOW = ++guiRectCount;
		GUIRECTRATEWINDOW = ++guiRectCount;
		GUIRECTABOUTWINDOW = ++guiRectCount;
		GUIRECTMARKETINGWINDOW = ++guiRectCount;
		GUIRECTPAUSEWINDOW = ++guiRectCount;
		GUIRECTWINWINDOW = ++guiRectCount;
		GUIRECTSHORTCUTSWINDOW = ++guiRectCount;
		GUIRECTTIMERLABEL = ++guiRectCount;
		GUIRECTLAYERSINPUT = ++guiRectCount;
		GUIRECTNUMBERSINPUT = ++guiRectCount;
		GUIRECTNOTESINPUT = ++guiRectCount;
		guiRects = new Rect[guiRectCount + 1];
		guiRectsVisible = new bool[guiRectCount + 1];
	
		// Store and sharing links; UpdateProductTypeDependencies copies the build's ones into
		// upSellLink, rateLink and moreLink.
		marketingLinkShareware = "http://www.puzzlecube.example/";
		marketingLinkMacPro = "http://itunes.apple.com/us/app/real-sudoku3d-pro/idMAC_PRO_APP_ID?ls=1&mt=12";
		marketingLinkIOSPro = "http://itunes.apple.com/us/app/real-sudoku3d-pro-mobile/idIOS_PRO_APP_ID?ls=1&mt=8";
	
		rateLinkShareware = "http://www.puzzlecube.example/download.html";
		rateLinkWeb = "http://www.puzzlecube.example/download.html";
		rateLinkMacPro = "http://itunes.apple.com/us/app/real-sudoku3d-pro/idMAC_PRO_APP_ID?ls=1&mt=12";
		rateLinkIOSPro = "http://itunes.apple.com/us/app/real-sudoku3d-pro-mobile/idIOS_PRO_APP_ID?ls=1&mt=8";
		rateLinkMacLite = "http://itunes.apple.com/us/app/real-sudoku3d-lite/idMAC_LITE_APP_ID?ls=1&mt=12";
		rateLinkIOSLite = "http://itunes.apple.com/us/app/real-sudoku3d-lite-mobile/idIOS_LITE_APP_ID?ls=1&mt=8";
	
		moreLink = "http://www.bigfishgames.com/download-games/top-100-game-downloads.html?afcode=AFFILIATE_CODE%2522%2520target=%2522_blank%2522&channel=affiliates&identifier=AFFILIATE_CODE%2522%2520target=%2522_blank%2522";
		moreLinkWin = "http://www.bigfishgames.com/download-games/top-100-game-downloads.html?afcode=AFFILIATE_CODE%2522%2520target=%2522_blank%2522&channel=affiliates&identifier=AFFILIATE_CODE%2522%2520target=%2522_blank%2522";
		moreLinkWeb = "http://www.bigfishgames.com/online-games/index.html?afcode=AFFILIATE_CODE%2522%2520target=%2522_blank%2522&channel=affiliates&identifier=AFFILIATE_CODE%2522%2520target=%2522_blank%2522";
		moreLinkMac = "http://www.bigfishgames.com/download-games/mac/top-mac-games.html?afcode=AFFILIATE_CODE%2522%2520target=%2522_blank%2522&channel=affiliates&identifier=AFFILIATE_CODE%2522%2520target=%2522_blank%2522";
		moreLinkIOS = "http://www.bigfishgames.com/mobile-games/iphone-ipod-ipad-games.html?afcode=AFFILIATE_CODE%2522%2520target=%2522_blank%2522&channel=affiliates&identifier=AFFILIATE_CODE%2522%2520target=%2522_blank%2522";
	
		winLinkFacebook = "http://www.facebook.com/";
		winLinkTwitter = "http://twitter.com/";
	
		mainMenuWindowRect = new Rect(mainMenuWindowRectX, mainMenuWindowRectY, mainMenuWindowRectW, mainMenuWindowRectH);
		// -1 marks the ID as unallocated until InputMainMenu first opens the window.
		mainMenuWindowID = -1;
	
		inputMainMenuButtonRect = new Rect(inputMainMenuRectX, inputMainMenuRectY, inputMainMenuRectW, inputMainMenuRectH);
	
		// Levels are numbered 1 to 4, and GAMENAME gets 5 entries with index 0 unused.
		EASY = ++gameTypeCount;
		MEDIUM = ++gameTypeCount;
		HARD = ++gameTypeCount;
		EXPERT = ++gameTypeCount;
		GAMENAME = new string[gameTypeCount + 1];
		GAMENAME [EASY] = "Easy";
		GAMENAME [MEDIUM] = "Medium";
		GAMENAME [HARD] = "Hard";
		GAMENAME [EXPERT] = "Expert";
	
		doShowPlayGame = false;
		doShowSaveGame = false;
		doShowLoadGame = false;
		doShowSettings = false;
		doShowInstructions = false;
		doShowRegistration = false;
		doShowPurchase = false;
		doShowMore = false;
		doShowRate = false;
		doShowHelp = false;
		doShowTutorial = false;
		tutored = false;
		doShowPause = false;
		doShowAboutGame = false;
	
		// Chains each button buttonH below the previous one, from Play Game at 20 down to Quit at
		// 300.
		gameMenuLastRectY = gameMenuPlayGameRectY;
	
		gameMenuSettingsRectY = gameMenuLastRectY + buttonH;
		gameMenuLastRectY = gameMenuSettingsRectY;
	
		gameMenuHelpRectY = gameMenuLastRectY + buttonH;
		gameMenuLastRectY = gameMenuHelpRectY;
	
		gameMenuBuyNowRectY = gameMenuLastRectY + buttonH;
		gameMenuLastRectY = gameMenuBuyNowRectY;
	
		gameMenuMoreRectY = gameMenuLastRectY + buttonH;
		gameMenuLastRectY = gameMenuMoreRectY;
	
		gameMenuRateRectY = gameMenuLastRectY + buttonH;
		gameMenuLastRectY = gameMenuRateRectY;
	
		gameMenuAboutRectY = gameMenuLastRectY + buttonH;
		gameMenuLastRectY = gameMenuAboutRectY;
	
		gameMenuQuitRectY = gameMenuLastRectY + buttonH;
		gameMenuLastRectY = gameMenuQuitRectY;
	
		// Restarting the counter here means windows opened after this get IDs from 0 upward.
		windowIDNext = 0;
	
		textStyle = new GUIStyle ();
		textStyle.wordWrap = true;
	
		moreXo = 140;
		moreYo = 0;
		moreXe = moreImageWidth;
		moreYe = moreImageHeight;
		// Lifts a window that would run past the screen bottom: the More image is 500 high, so on
		// a 480-high screen moreYo becomes 480 - 500 - 40 = -60.
		if (moreYo + moreYe > Screen.height) {
			moreYo = Screen.height - moreYe - buttonH;
		}
		moreWindowRect = new Rect(moreXo, moreYo, moreXe, moreYe);
		moreWindowID = -1;
	
		textStyle.wordWrap = true;
	
		// The texture created here is destroyed right away; moreImage then refers to the inspector
		// default, into which GetWebImage loads the download.
		moreImage = new Texture2D(moreImageWidth, moreImageHeight, TextureFormat.DXT5, false);
		Destroy(moreImage);
		// Load URL image
		moreImage = moreImageDefault;
		// Waits up to 5 seconds; the lambda copies the result into moreImageLoaded.
		yield return StartCoroutine(GetWebImage(moreImageURL, moreImage, 5, loaded => moreImageLoaded = loaded));
	
		tutorialXo = 140;
		tutorialYo = 0;
		tutorialXe = tutorialImageWidth;
		tutorialYe = tutorialImageHeight;
		// Same lift as the More window: a 750-high tutorial on a 720-high screen gets tutorialYo =
		// 720 - 750 - 40 = -70.
		if (tutorialYo + tutorialYe > Screen.height) {
			tutorialYo = Screen.height - tutorialYe - buttonH;
		}
		tutorialWindowRect = new Rect(tutorialXo, tutorialYo, tutorialXe, tutorialYe);
		tutorialWindowID = -1;
	
		textStyle.wordWrap = true;
	
		doMaintainAspectRatio = true;
	
		rateXo = 140;
		rateYo = 0;
		rateXe = rateImageWidth;
		rateYe = rateImageHeight;
		if(rateYo + rateYe > Screen.height) {
			rateYo = Screen.height - rateYe - buttonH;
		}
		rateWindowRect = new Rect(rateXo, rateYo, rateXe, rateYe);
		rateWindowID = -1;
	
		textStyle.wordWrap = true;
	
		rateText = "Rate " + GridClass.ProductName() + ". Please support our continuing efforts to make the best products for you. Rate us on the app store now!";
	
		doMaintainAspectRatio = true;
	
		pauseXo = 140;
		pauseYo = 0;
		pauseXe = pauseImageWidth;
		pauseYe = pauseImageHeight;
		if(pauseYo + pauseYe > Screen.height) {
			pauseYo = Screen.height - pauseYe - buttonH;
		}
		pauseWindowRect = new Rect(pauseXo, pauseYo, pauseXe, pauseYe);
		pauseWindowID = -1;
	
		textStyle.wordWrap = true;
	
		pauseText = "Paused";
	
		doMaintainAspectRatio = true;
	
		winXo = 140;
		winYo = 0;
		winXe = winImageWidth;
		winYe = winImageHeight;
		if(winYo + winYe > Screen.height) {
			winYo = Screen.height - winYe - buttonH;
		}
		winWindowRect = new Rect(winXo, winYo, winXe, winYe);
		winWindowID = -1;
	
		textStyle.wordWrap = true;
	
		winText = "You Win!";
	
		doMaintainAspectRatio = true;
	
		yo = 265;
		ye = 335;
		if(yo + ye > Screen.height) {
			yo = Screen.height - ye - buttonH;
		}
		aboutGameWindowRect = new Rect(xo, yo, xe, ye);
		aboutGameWindowID = -1;
	
		textStyle.wordWrap = true;
	
		// upSellText is static, so these lines are appended each time Main runs.
		upSellText += "      * Save/Load games\n" + "      * Better performance\n";
	
		// Example: on a 400-high screen upSellYo becomes 400 - 335 - 40 = 25.
		if(upSellYo + upSellYe > Screen.height) {
			upSellYo = Screen.height - upSellYe - buttonH;
		}
		upSellWindowRect = new Rect(upSellXo, upSellYo, upSellXe, upSellYe);
		upSellWindowID = -1;
	
		textStyle.wordWrap = true;
	
		marketingImage = new Texture2D(marketingImageWidth, marketingImageHeight, TextureFormat.DXT5, false);
		Destroy(marketingImage);
		// Load URL image
		marketingImage = marketingImageDefault;
		yield return StartCoroutine(GetWebImage(marketingImageURL, marketingImage, 5, loaded => marketingImageLoaded = loaded));
	
		doMaintainAspectRatio = true;
	
		// Placed right of the 140-wide main menu button; its top is then clamped to 0 or more, so
		// a 512-high image on a 480-high screen gets y 0 rather than -32.
		marketingXo = inputMainMenuRectW;
		if (marketingXo < 0) { 
			marketingXo = 0;
		}
		marketingXe = marketingImageWidth;
		marketingYe = marketingImageHeight;
		if(marketingYo + marketingYe > Screen.height) {
			marketingYo = Screen.height - marketingYe;
		}
		if (marketingYo < 0) { 
			marketingYo = 0;
		}
		marketingWindowRect = new Rect(marketingXo, marketingYo, marketingXe, marketingYe);
		marketingWindowID = -1;
	
		textStyle.wordWrap = true;
	
		// Fixed positions at x 140 beside the main menu column.
		settingsWindowRect = new Rect(140, 105, 140, 185);
		settingsWindowID = -1;
	
		helpWindowRect = new Rect(140, 145, 140, 105);
		helpWindowID = -1;
	
		regWindowRect = new Rect(140, 225, 240, 165);
		regWindowID = -1;
	
		playWindowID = -1;
	
		// Starts against the right edge and 165 high when the timer shows; Shortcuts adjusts the
		// height later.
		shortcutsWindowRectX = Screen.width - shortcutsWindowRectW;
		if (showTimer) { shortcutsWindowRectH = 165; }
		shortcutsWindowRect = new Rect(shortcutsWindowRectX, shortcutsWindowRectY, shortcutsWindowRectW, shortcutsWindowRectH);
		shortcutsWindowID = -1;
	
		// Centred horizontally: on a 1024-wide screen x is 512 - 55 = 457.
		timerWindowRectX = Screen.width / 2 - timerWindowRectW / 2;
		timerWindowRect = new Rect(timerWindowRectX, timerWindowRectY, timerWindowRectW, timerWindowRectH);
		timerWindowID = -1;
	
		// Starts the first frame-rate interval for CalcFrameRate.
		timeleft = updateInterval;
	}

	/// <summary>
	/// One GUI pass: main menu first, then the frame rate, tutorial, up-sell and marketing popups,
	/// and the in-game panels only while a game runs.
	/// </summary>
	public virtual void InputGUI ()
	{
		InputMainMenu ();
		if (gridClass.features [gridClass.FEATUREFPS] && doShowFrameRate) {
			ShowFrameRate ();
		}
		// Lite and web builds open the tutorial on the first pass; tutored then stops it
		// repeating.
		if (gridClass.features [gridClass.FEATUREBUILDLITE] || gridClass.features [gridClass.FEATUREBUILDWEB]) {
			if (!tutored) {
				DoShowTutorial (true);
			}
		}
		if (doShowTutorial) {
			InputTutorial ();
		} else {
			SetGUIRectVisibility (GUIRECTTUTORIALWINDOW, tutorialWindowRect, false);
		}
		if (doShowUpSell) {
			ShowUpSell ();
		}
		if (doShowMarketing) {
			ShowMarketing ();
		} else {
			SetGUIRectVisibility (GUIRECTMARKETINGWINDOW, marketingWindowRect, false);
		}
		if (doGame) {
			InputNumbers ();
			InputLayers ();
			InputNotes ();
			InputShortcuts ();
			// A win freezes the clock once through DoPause, which also sets doShowPause; the pause
			// window still stays hidden because the check below excludes won games.
			if (doGameWon) {
				if (!timerPause) {
					timerPause = true;
					DoPause (timerPause);
				}
				ShowGameWon ();
			} else {
				SetGUIRectVisibility (GUIRECTWINWINDOW, winWindowRect, false);
			}
			if (GridClass.gamePaused && !GridClass.gameWon) {
				ShowGamePaused ();
			} else {
				SetGUIRectVisibility (GUIRECTPAUSEWINDOW, pauseWindowRect, false);
			}
		}
	}
	
	/// <summary>
	/// Handles layer keys first, then draws the layer panel, both only while doInputLayers is set.
	/// </summary>
	public virtual void InputLayers ()
	{
		if (doInputLayers) {
			InputLayersKeyboard ();
			InputLayersGUI ();
		}
	}
	
	/// <summary>
	/// Acts only on key events. A held x, c or v key (or the Fire1, Fire2 or Fire3 axis) picks
	/// Slice, Level or Face, in that order of precedence, and the digit typed picks the layer.
	/// </summary>
	public virtual void InputLayersKeyboard ()
	{
		Event e = Event.current;
		int layer = 0;
		bool doLayerFaceToggle = false;
		bool doLayerLevelToggle = false;
		bool doLayerSliceToggle = false;
		bool doShift = false;
		if (e.isKey) {
			if (Input.GetKey("left shift") || Input.GetKey("right shift")) {
				doShift = true;
			}
			if (Input.GetKey("x") || Input.GetAxis("Fire1") != 0) {
				doLayerSliceToggle = true;
			} else if (Input.GetKey("c") || Input.GetAxis("Fire2") != 0) {
				doLayerLevelToggle = true;
			} else if (Input.GetKey("v") || Input.GetAxis("Fire3") != 0) {
				doLayerFaceToggle = true;
			}
			// Escape shows every layer again and reinitialises the grid, except while paused on an
			// unwon game.
			if (Input.GetKey(KeyCode.Escape)) { if (!timerPause || timerPause && GridClass.gameWon) { ResetGridLayers(); gridClass.Init(GridClass.gameWon); } }
			// Subtracting 48 maps the characters '0' to '9' (codes 48 to 57) to 0 to 9, so '3'
			// gives layer 3; any other character lands outside 0 to 9.
			layer = Convert.ToInt32(e.character) - 48;
			// '0' with a Slice, Level or Face key held inverts every layer at once.
			if (layer == 0) {
				if (doLayerFaceToggle || doLayerLevelToggle || doLayerSliceToggle) {
					ToggleAllLayers();
				}
			}
			if (layer >= 1 && layer <= n) {
				if (doLayerSliceToggle) {
					// Flips the grid array and the matching checkbox together and raises
					// GridClass.isLayerVisibilityEvent.
					GridClass.Slice[layer] = !GridClass.Slice[layer];
					tsOn[layer] = !tsOn[layer];
					GridClass.isLayerVisibilityEvent = true;
				} else if (doLayerLevelToggle) {
					GridClass.Level[layer] = !GridClass.Level[layer];
					tlOn[layer] = !tlOn[layer];
					GridClass.isLayerVisibilityEvent = true;
				} else if (doLayerFaceToggle) {
					GridClass.Face[layer] = !GridClass.Face[layer];
					tfOn[layer] = !tfOn[layer];
					GridClass.isLayerVisibilityEvent = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Inverts all three kinds of layer for 1 to n, in both the checkbox arrays and GridClass, and
	/// sets doToggleAllLayers along with the visibility event.
	/// </summary>
	public virtual void ToggleAllLayers ()
	{
		int i;
		GridClass.doToggleAllLayers = true;
		GridClass.isLayerVisibilityEvent = true;
		for (i = 1; i <= n; i++) {
			tsOn[i] = !tsOn[i];
			tlOn[i] = !tlOn[i];
			tfOn[i] = !tfOn[i];
			GridClass.Slice[i] = !GridClass.Slice[i];
			GridClass.Level[i] = !GridClass.Level[i];
			GridClass.Face[i] = !GridClass.Face[i];
		}
	}

	/// <summary>
	/// Shows every layer, clears the *Previous arrays, ticks every checkbox and clears doGameWon.
	/// Init must have created tsOn, tlOn and tfOn, and the GridClass arrays need at least n + 1
	/// entries.
	/// </summary>
	public virtual void ResetGridLayers ()
	{
		int i;
		GridClass.isLayerVisibilityEvent = true;
		for (i = 1; i <= n; i++) {
			GridClass.Slice[i] = true;
			GridClass.Level[i] = true;
			GridClass.Face[i] = true;
			GridClass.SlicePrevious[i] = false;
			GridClass.LevelPrevious[i] = false;
			GridClass.FacePrevious[i] = false;
			tsOn[i] = true;
			tlOn[i] = true;
			tfOn[i] = true;
		}
		doGameWon = false;
	}

	/// <summary>
	/// Draws the layer panel in the bottom-left corner: a header of +, S, L and F buttons over one
	/// row per layer with its number and three checkboxes for Slice, Level and Face.
	/// </summary>
	public virtual void InputLayersGUI ()
	{
		int i;
		int xo = 0;
		int vScreenHeight = Screen.height;
		// With buttonH 40 each cell is 30 square and the column offset wLayerButtonh is 10.
		int hButtonh = buttonH * 3 / 4;
		int wButtonh = buttonH * 3 / 4;
		int xoh = 0;
		int yoh = 0;
		int xLabelh = 0;
		int yLabelh = 0;
		int xLevelh = 0;
		int xFaceh = 0;
		int wLayerButtonh = buttonH * 1/4;
		int wLabel = 5;
		int wButton1 = 4;
		int xLayerButtonh = 0;
		int yLayerButtonh = 0;
		bool layerSliceToggle = true;
		bool layerLevelToggle = true;
		bool layerFaceToggle = true;
		bool layerSliceToggleNew = true;
		bool layerLevelToggleNew = true;
		bool layerFaceToggleNew = true;
		int layerSliceToggled = 0;
		int layerLevelToggled = 0;
		int layerFaceToggled = 0;
		int GUIw = 0;
		int GUIh = 0;
		if (doInputLayers) {
			xoh = xo;
			// Bottom-aligned: n rows plus the header and half a row of margin, so n 9 on a
			// 768-high screen gives 768 - 10.5 * 30 = 453. xo is 0 here and also serves as the
			// spacing.
			yoh = (int) (vScreenHeight - (n + 1.5f) * (hButtonh + xo));
			xLayerButtonh = xoh;
			yLayerButtonh = yoh;
			xLabelh = (int) (1.5f * wLabel);
			yLabelh = wLayerButtonh;
			for (i = 1; i <= n; i++) {
				yLabelh += hButtonh + xo;
				GUI.Label(new Rect(xoh + wButton1 + xLabelh, yoh + yLabelh, wButtonh, hButtonh), "" + i);
			}
			xLabelh = wLayerButtonh;
			// For the example sizes + sits at x 0, S at 30, L at 60 and F at 90; + resets every
			// layer and reinitialises the grid, while S, L and F invert a whole column. All ignore
			// clicks while paused on an unwon game.
			if (GUI.Button(new Rect(xoh + xLabelh - wLayerButtonh, yoh, wButtonh, hButtonh), "+")) { if (!timerPause || timerPause && GridClass.gameWon) { ResetGridLayers(); gridClass.Init(GridClass.gameWon); } }
			xLabelh += wButtonh + xo;
			if (GUI.Button(new Rect(xoh + xLabelh - wLayerButtonh, yoh, wButtonh, hButtonh), "S")) { if (!timerPause || timerPause && GridClass.gameWon) { for (i = 1; i <= n; i++) { tsOn[i] = !tsOn[i]; GridClass.Slice[i] = !GridClass.Slice[i]; } GridClass.isLayerVisibilityEvent = true; } }
			xLevelh = xLabelh + wButtonh + xo;
			if (GUI.Button(new Rect(xoh + xLevelh - wLayerButtonh, yoh, wButtonh, hButtonh), "L")) { if (!timerPause || timerPause && GridClass.gameWon) { for (i = 1; i <= n; i++) { tlOn[i] = !tlOn[i]; GridClass.Level[i] = !GridClass.Level[i]; } GridClass.isLayerVisibilityEvent = true; } }
			xFaceh = xLevelh + wButtonh + xo;
			if (GUI.Button(new Rect(xoh + xFaceh - wLayerButtonh, yoh, wButtonh, hButtonh), "F")) { if (!timerPause || timerPause && GridClass.gameWon) { for (i = 1; i <= n; i++) { tfOn[i] = !tfOn[i]; GridClass.Face[i] = !GridClass.Face[i]; } GridClass.isLayerVisibilityEvent = true; } }
			yLabelh = wLayerButtonh;
			xoh = 0;
			for (i = 1; i <= n; i++) {
				yLabelh += hButtonh + xo;
				layerSliceToggle = tsOn[i];
				// The box is drawn from tsOn, so a change refused while paused is undone on the
				// next draw because tsOn was not updated.
				layerSliceToggleNew = GUI.Toggle(new Rect(xoh + xLabelh - 2, yoh + yLabelh, wButtonh, hButtonh), tsOn[i], "");
					if (!timerPause || timerPause && GridClass.gameWon) { if (layerSliceToggleNew != layerSliceToggle) { tsOn[i] = layerSliceToggleNew; layerSliceToggled = i; GridClass.isLayerVisibilityEvent = true; } }
				layerLevelToggle = tlOn[i];
				layerLevelToggleNew = GUI.Toggle(new Rect(xoh + xLevelh - 2, yoh + yLabelh, wButtonh, hButtonh), tlOn[i], "");
					if (!timerPause || timerPause && GridClass.gameWon) { if (layerLevelToggleNew != layerLevelToggle) { tlOn[i] = layerLevelToggleNew; layerLevelToggled = i; GridClass.isLayerVisibilityEvent = true; } }
				layerFaceToggle = tfOn[i];
				layerFaceToggleNew = GUI.Toggle(new Rect(xoh + xFaceh - 2, yoh + yLabelh, wButtonh, hButtonh), tfOn[i], "");
					if (!timerPause || timerPause && GridClass.gameWon) { if (layerFaceToggleNew != layerFaceToggle) { tfOn[i] = layerFaceToggleNew; layerFaceToggled = i; GridClass.isLayerVisibilityEvent = true; } }
			}
			// Only one GridClass array is flipped per pass, Slice before Level before Face, at the
			// row that changed; a single click changes only one box.
			if (layerSliceToggled != 0) { GridClass.Slice[layerSliceToggled] = !GridClass.Slice[layerSliceToggled]; }
			else if (layerLevelToggled != 0) { GridClass.Level[layerLevelToggled] = !GridClass.Level[layerLevelToggled]; }
			else if (layerFaceToggled != 0) { GridClass.Face[layerFaceToggled] = !GridClass.Face[layerFaceToggled]; }
			// Registered bounds for the example: 98 + 30 = 128 wide and 280 + 30 = 310 high.
			GUIw = xFaceh - 2 + wButtonh;
			GUIh = yLabelh + hButtonh;
			inputLayersRect = new Rect(xLayerButtonh, yLayerButtonh, GUIw, GUIh);
			SetGUIRectVisibility (GUIRECTLAYERSINPUT, inputLayersRect, true);
		} else {
			SetGUIRectVisibility (GUIRECTLAYERSINPUT, inputLayersRect, false);
		}
	}

	/// <summary>
	/// Starts a game through GridClass and resets the clock. A first start just starts; restart,
	/// another game and resume first stop any running game and show every layer again.
	/// </summary>
	public virtual void StartGame (int gameLaunch)
	{
		if (gameLaunch == GridClass.GAMESTART) {
			gridClass.StartGame(gameLaunch);
			doGame = true;
			doShowMenu = false;
			startTime = Time.time;
			pauseStartTime = 0;
			pauseEndTime = 0;
			pauseTime = 0;
			timerPause = false;
			GridClass.gamePaused = false;
			timerPauseText = "Pause";
		} else if (gameLaunch == GridClass.GAMERESTART || gameLaunch == GridClass.GAMEANOTHER || gameLaunch == GridClass.GAMERESUME) {
			// isResetting is raised around the StopGame of a running game, and ResetGridLayers
			// runs again after the new StartGame.
			GridClass.isResetting = true;
			if (GridClass.doGame) {
				gridClass.StopGame();
				ResetGridLayers();
			}
			GridClass.isResetting = false;
			gridClass.StartGame(gameLaunch);
			ResetGridLayers();
			doGameWon = false;
			doGame = true;
			doShowMenu = false;
			startTime = Time.time;
			// Resuming carries on the saved clock: with saveGameTime 90 and Time.time 500,
			// startTime becomes 410 and the timer shows 00:01:30.
			if (gameLaunch == GridClass.GAMERESUME) {
				startTime -= saveGameTime;
			}
			pauseStartTime = 0;
			pauseEndTime = 0;
			pauseTime = 0;
			timerPause = false;
			GridClass.gamePaused = false;
			timerPauseText = "Pause";
		}
	}
	
	/// <summary>
	/// Thin wrapper kept as an override point; InputGUI calls it while doGameWon is set.
	/// </summary>
	public virtual void ShowGameWon ()
	{
		InputWin ();
	}

	/// <summary>
	/// Thin wrapper; InputGUI calls it while paused on an unwon game.
	/// </summary>
	public virtual void ShowGamePaused ()
	{
		InputPause ();
	}
	
	/// <summary>
	/// Stops and tears down the grid only when a game runs, then asks the application to quit.
	/// </summary>
	public virtual void QuitGame ()
	{
		if (doGame) {
			gridClass.StopGame ();
			gridClass.Deinit ();
		}
		Application.Quit ();
	}

	/// <summary>
	/// Unity runs Main up to its first yield before Awake returns, so the slots exist before Start
	/// and OnGUI.
	/// </summary>
	public virtual void Awake ()
	{
		StartCoroutine (Main ());
	}
	
	/// <summary>
	/// Init depends on GridClass.n and the layout from Main's first stretch.
	/// </summary>
	public virtual void Start ()
	{	
		Init ();
	}

	/// <summary>
	/// Rebuilds the About text from GridClass's version, build, rights and contact fields; the
	/// registration lines appear only for registered users of builds with the register feature.
	/// </summary>
	public virtual void RefreshAboutGame ()
	{
		gameAbout = "\n";
		gameAbout += "          " + "\n";
		gameAbout += "\n";
		gameAbout += "                v" + GridClass.version + "\n";
		gameAbout += "\n";
		gameAbout += "       Build " + GridClass.buildDate;
		gameAbout += " " + GridClass.buildTime + "\n";
		gameAbout += "\n";
		gameAbout += "  " + GridClass.versionType + " -";
		gameAbout += " " + GridClass.versionRights + "\n";
		gameAbout += "\n";
		if (GridClass.isRegistered && gridClass.features[gridClass.FEATUREREGISTER]) {
			gameAbout += "           Registered to " + "\n";
			gameAbout += " " + GridClass.userEmail + "\n";
		}
		gameAbout += "\n";
		gameAbout += "        " + GridClass.copyrightYear + "\n";
		gameAbout += "        " + GridClass.copyrightHolder + "\n";
		gameAbout += "        " + GridClass.website + "\n";
		gameAbout += "        " + GridClass.usage + "\n";
	}

	/// <summary>
	/// Averages the instantaneous frame rate over updateInterval seconds: 30 frames of 1/60 s each
	/// add up to 1800 over 0.5 s, giving 1800 / 30 = 60.00.
	/// </summary>
	public virtual void CalcFrameRate ()
	{
		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 ) {
			// display two fractional digits (f2 format)
			frameRate = accum/frames;
			// The result is kept in the object's GUIText, where ShowFrameRate reads it back, so
			// the object needs that component.
			guiText.text = "" + frameRate.ToString("f2");
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}

	/// <summary>
	/// Shows the last computed rate in an 80 by 20 label centred at the top; on a 1024-wide screen
	/// it starts at x 472.
	/// </summary>
	public virtual void ShowFrameRate ()
	{
		int labelW;
		int labelX;
		int labelY;
		int labelH;
		string fpsText;
		labelW = 80;
		labelX = Screen.width / 2 - labelW / 2;
		labelY = 0;
		labelH = 20;
		fpsText = "FPS: " + guiText.text;
		GUI.Label(new Rect(labelX, labelY, labelW, labelH), fpsText);
	}

	/// <summary>
	/// Picks the product suffix, store links and rate, pause and win images from
	/// gridClass.BUILDTYPE, and turns license checking on only for the shareware builds. For
	/// app-store and web builds it also shrinks the menu or play window, once, guarded by
	/// initialized.
	/// </summary>
	public virtual void UpdateProductTypeDependencies ()
	{
		// Shareware builds choose Pro or Lite assets by registration state; the two branches
		// differ only in suffix and images.
		if (gridClass.BUILDTYPE == gridClass.BUILDMACSHAREWARE || gridClass.BUILDTYPE == gridClass.BUILDWINSHAREWARE) {
			if (GridClass.isRegistered) {
				gridClass.doVerifyLicense = true;
				GridClass.productSuffix = GridClass.productSuffixPro;
				upSellLink = upSellLinkShareware;
				rateLink = rateLinkShareware;
				rateImage = rateImagePro;
				pauseImage = pauseImagePro;
				if (gridClass.BUILDTYPE == gridClass.BUILDMACSHAREWARE) { 
					moreLink = moreLinkMac; 
				} else { 
					moreLink = moreLinkWin; 
				}
				winImage = winImagePro;
			}
		}
		if (gridClass.BUILDTYPE == gridClass.BUILDMACSHAREWARE || gridClass.BUILDTYPE == gridClass.BUILDWINSHAREWARE) {
			if (!GridClass.isRegistered) {
				gridClass.doVerifyLicense = true;
				GridClass.productSuffix = GridClass.productSuffixLite;
				upSellLink = upSellLinkShareware;
				rateLink = rateLinkShareware;
				rateImage = rateImageLite;
				pauseImage = pauseImageLite;
				if (gridClass.BUILDTYPE == gridClass.BUILDMACSHAREWARE) { 
					moreLink = moreLinkMac; 
				} else { 
					moreLink = moreLinkWin; 
				}
				winImage = winImageLite;
			}
		}
		if (gridClass.BUILDTYPE == gridClass.BUILDMACAPPSTOREPRO || gridClass.BUILDTYPE == gridClass.BUILDIOSAPPSTOREPRO) {
			gridClass.doVerifyLicense = false;
			if (!initialized) {
				// The Pro menu loses two button heights: 385 becomes 305 and More, Rate, About and
				// Quit move up by 80, so Quit goes from 300 to 220.
				mainMenuWindowRectH -= buttonH * 2;
				mainMenuWindowRect = new Rect(mainMenuWindowRectX, mainMenuWindowRectY, mainMenuWindowRectW, mainMenuWindowRectH);
				gameMenuMoreRectY -= buttonH * 2;
				gameMenuRateRectY -= buttonH * 2;
				gameMenuAboutRectY -= buttonH * 2;
				gameMenuQuitRectY -= buttonH * 2;
			}
			GridClass.productSuffix = GridClass.productSuffixPro;
			if (gridClass.BUILDTYPE == gridClass.BUILDMACAPPSTOREPRO) {
				upSellLink = upSellLinkMac;
				moreLink = moreLinkMac;
				rateLink = rateLinkMacPro;
				rateImage = rateImagePro;
				pauseImage = pauseImagePro;
			} else if (gridClass.BUILDTYPE == gridClass.BUILDIOSAPPSTOREPRO) {
				upSellLink = upSellLinkIOS;
				moreLink = moreLinkIOS;
				rateLink = rateLinkIOSPro;
				rateImage = rateImageIOSPro;
				pauseImage = pauseImageIOSPro;
			}
			winImage = winImagePro;
		}
		if (gridClass.BUILDTYPE == gridClass.BUILDMACAPPSTORELITE || gridClass.BUILDTYPE == gridClass.BUILDIOSAPPSTORELITE) {
			gridClass.doVerifyLicense = false;
			doShowMarketing = false;
			if (!initialized) {
				// The Lite menu loses one button height: 385 becomes 345 and Quit moves from 300
				// to 260.
				mainMenuWindowRectH -= buttonH * 1;
				mainMenuWindowRect = new Rect(mainMenuWindowRectX, mainMenuWindowRectY, mainMenuWindowRectW, mainMenuWindowRectH);
				gameMenuMoreRectY -= buttonH * 1;
				gameMenuRateRectY -= buttonH * 1;
				gameMenuAboutRectY -= buttonH * 1;
				gameMenuQuitRectY -= buttonH * 1;
			}
			GridClass.productSuffix = GridClass.productSuffixLite;
			if (gridClass.BUILDTYPE == gridClass.BUILDMACAPPSTORELITE) {
				upSellLink = upSellLinkMac;
				moreLink = moreLinkMac;
				rateLink = rateLinkMacLite;
				rateImage = rateImageLite;
				pauseImage = pauseImageLite;
			} else if (gridClass.BUILDTYPE == gridClass.BUILDIOSAPPSTORELITE) {
				upSellLink = upSellLinkIOS;
				moreLink = moreLinkIOS;
				rateLink = rateLinkIOSLite;
				rateImage = rateImageIOSLite;
				pauseImage = pauseImageIOSLite;
			}
			winImage = winImageLite;
		}
		if (gridClass.BUILDTYPE == gridClass.BUILDWEBPLAYER) {
			gridClass.doVerifyLicense = false;
			if (!initialized) {
				mainMenuWindowRectH -= buttonH * 2;
				mainMenuWindowRect = new Rect(mainMenuWindowRectX, mainMenuWindowRectY, mainMenuWindowRectW, mainMenuWindowRectH);
				// The web play window keeps four buttons: 15 + 4 * 40 + 10 = 185 high instead of
				// 265.
				playWindowButtonCount -= 2;
				playWindowH = windowHeaderH + playWindowButtonCount * buttonH + buttonB * 2;
				playWindowRect = new Rect(playWindowX, playWindowY, playWindowW, playWindowH);
			}
			GridClass.productSuffix = GridClass.productSuffixLite;
			upSellLink = upSellLinkWeb;
			rateLink = rateLinkWeb;
			rateImage = rateImageLite;
			pauseImage = pauseImageLite;
			moreLink = moreLinkWeb;
			winImage = winImageLite;
		}
	}

	/// <summary>
	/// Runs from Start. It copies the grid size, resets images and the rate link to their defaults,
	/// builds the play window (140 wide and 265 high at 140, 63), then lets
	/// UpdateProductTypeDependencies override per build; that call must come after
	/// playWindowButtonCount is set, because the web branch subtracts from it.
	/// </summary>
	public virtual void Init ()
	{
		n = GridClass.n;
		nSqrt = GridClass.nSqrt;
		rateImage = rateImageDefault;
		rateLink = rateLinkMacLite;
		pauseImage = pauseImageDefault;
		winImage = winImageDefault;
		playWindowButtonCount = 6;
		playWindowX = mainMenuWindowRectW;
		playWindowY = mainMenuWindowRectY + windowHeaderH + buttonB;
		playWindowW = buttonW + buttonB * 2;
		playWindowH = windowHeaderH + playWindowButtonCount * buttonH + buttonB * 2;
		playWindowRect = new Rect(playWindowX, playWindowY, playWindowW, playWindowH);
		UpdateProductTypeDependencies();
		
		// Arrays of n + 1 so layers can be indexed 1 to n; every layer starts ticked.
		tsOn = new bool[n + 1];
		tlOn = new bool[n + 1];
		tfOn = new bool[n + 1];
		for (int i = 1; i <= n; i++) {
			tsOn[i] = true;
			tlOn[i] = true;
			tfOn[i] = true;
		}
		
		// The main menu opens on the first frame.
		doShowMenu = true;
		doShowNotes = true;
		youWinStyle = new GUIStyle ();
		// Font sizes scale with the screen: on a 1024-wide screen they are 204 here and 128 for
		// the pause style.
		youWinStyle.fontSize = Mathf.FloorToInt (Screen.width / 5);
		youWinStyle.alignment = TextAnchor.MiddleCenter;
		youWinLabelRect = new Rect(0, 0, Screen.width, Screen.height);
		youWinPositiveX = true;
		youWinPositiveY = true;
		youWinCount = 0;
		gamePausedStyle = new GUIStyle ();
		gamePausedStyle.fontSize = Mathf.FloorToInt (Screen.width / 8);
		gamePausedStyle.alignment = TextAnchor.MiddleCenter;
		gamePausedLabelRect = new Rect (0, 0, Screen.width, Screen.height);
		gamePausedPositiveX = true;
		gamePausedPositiveY = true;
		gamePausedCount = 0;
		timerPause = false;
		timerPauseText = "Pause";
		RefreshAboutGame ();
		doInputLayers = true;
		doInputNumbers = true;
		doInputNotes = true;
		doInputShortcuts = true;
		showTimer = true; // Tip: Timer recommended to be turned OFF
		// Set last, so the shrink branches in UpdateProductTypeDependencies see false during the
		// first Init.
		initialized = true;
	}

	/// <summary>
	/// Unity may call this several times per frame, once for layout and once per input event, and
	/// doGame is refreshed from GridClass before every pass.
	/// </summary>
	public virtual void OnGUI ()
	{
		doGame = GridClass.doGame;
		InputGUI ();
	}

	/// <summary>
	/// Only the frame-rate counter runs per frame; all drawing and input happen in OnGUI.
	/// </summary>
	public virtual void Update ()
	{
		if (gridClass.features [gridClass.FEATUREFPS] && doShowFrameRate) {
			CalcFrameRate ();
		}
	}
}
