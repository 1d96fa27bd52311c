/*
 * Drives the game's menus and in-game buttons from one MonoBehaviour. Assigning currentUI is the
 * screen switch: its setter hides the old screen's object tree and shows the new one, and sets the
 * camera culling mask, skybox, music and fade, often also asking Chartboost for an interstitial.
 * Update reads touches each frame, drags and snaps the plane-selection strip, and passes every
 * ended touch to CheckUI; with mouseEnabled set, mouse clicks go to CheckUIMouse, which runs the
 * same hit tests. Button handlers call GameManager, EnemyManager, AudioManager or SmartIAP, often
 * setting a one-shot flag such as resuming, replaying or changingPlane just before setting
 * currentUI, so the setter knows which screen to close. The chosen plane index is kept in
 * PlayerPrefs under "plane", and the two unlocks under "Fighter" and "Bomber", which hasDrone and
 * hasStealth read back.
 */
using UnityEngine;
using System.Collections;

public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// Found in Start on the scene object named "AdMob"; the GameOver branch of the currentUI
	/// setter asks it for an interstitial.
	/// </summary>
	private MyAdMob admobAd;
	/// <summary>
	/// One value per screen. Only one is current at a time: it is held in _currentGUI and changed
	/// through currentUI, which both input handlers switch on.
	/// </summary>
	public enum MainGUI{
		MainMenu,
		Settings,
		SelectPlane,
		GameMenu,
		Pause,
		GameOver,
		CongratsMenu,
		PurchaseMenu,
		RestoreMenu,
		PlaneAlert
	}

    /// <summary>
    /// When true, Update also sends left-button releases to CheckUIMouse, in addition to the touch
    /// path.
    /// </summary>
    public bool mouseEnabled;
    public Camera mainCamera;

    /// <summary>
    /// Written to mainCamera.cullingMask. guiLayer is used on menu screens (Start, MainMenu after
    /// leaving a game, SelectPlane during a plane change) and gameLayer when play starts or resumes
    /// after a plane change.
    /// </summary>
    public LayerMask guiLayer;
    public LayerMask gameLayer;

    /// <summary>
    /// Enabled whenever GameMenu starts from SelectPlane; its changingPlane flag is also set when
    /// play resumes after a plane change.
    /// </summary>
    public FadeTexture fadeMenu;

    /// <summary>
    /// Root objects of each screen, shown and hidden as whole trees through ActivateChildren.
    /// </summary>
    public GameObject mainMenu;
    public GameObject selectMenu;
    public GameObject settingsMenu;
    public GameObject gameMenu;
    public GameObject planeAlert;
    public GameObject pauseMenu;
    public GameObject overMenu;
    public GameObject congratsMenu;
    public GameObject purchaseMenu;
    public GameObject restorationMenu;

    public GUITexture play;
    public GUITexture settings;
    public GUITexture SBack;
    public GUITexture SPlay;

    /// <summary>
    /// Time.time of the last accepted bullet; a new bullet needs more than 0.15 s since this value.
    /// </summary>
    [HideInInspector]
    public float fireTime;
    /// <summary>
    /// CheckMissilePower resets this to 0; the missile button compares Time.time against it.
    /// </summary>
    [HideInInspector]
    public float lastMissileFireTime;

    public GUITexture missile;
    public GUITexture fire;
    public GUITexture pause;
    public GUITexture Quit;
    public GUITexture Resume;
    public GUITexture main_menu;
    public GUITexture play_again;

    private AudioManager managerAudio;

    /// <summary>
    /// CheckPlanes and the unlock setters put bomber or bomberLocked on bomberPlane, and
    /// fighterUnlocked or fighterLocked on fighterPlane.
    /// </summary>
    public Texture2D stealth;
    public Texture2D bomber;
    public Texture2D bomberLocked;
    public Texture2D fighterUnlocked;
    public Texture2D fighterLocked;

    public Texture2D selectionBox;
    public Texture2D pauseImage;

    public GUITexture sound;
    public GUITexture soundFX;
    public GUITexture setBack;
    public GUITexture moreApps;
    public GUITexture changePlane;
    public GUITexture changePlaneInGame;
    public GUITexture counter;
    public GUITexture continueButton;
    public GUITexture levelCounter;
    public GUITexture getMoreLives;
    public GUITexture yes;
    public GUITexture no;
    public GUITexture leaderboard;

    public GUITexture useButton;
    public GUITexture unlock2Button;
    public GUIText textPlane;
    public GUIText textPrice;
    public GUIText textAlert;

    /// <summary>
    /// Textures for the sound and soundFX buttons, chosen by CheckSound and CheckEffect from the
    /// AudioManager flags.
    /// </summary>
    public Texture onImage;
    public Texture offImage;

    /// <summary>
    /// congratsImages is indexed by managerEnemy.level - 1, so level 1 shows entry 0, and the array
    /// needs an entry for every level that can end.
    /// </summary>
    public Texture[] congratsImages;
    public Texture[] timerImages;

    public GUIText priceText;
    public GUIText planeText;
    public GUIText buyText;

    public CharacterAnimator charAnim;

    /// <summary>
    /// Set by the unlock buttons on SelectPlane; decides the text of PurchaseMenu and which product
    /// the Yes button buys.
    /// </summary>
    private JetFighter chosenjet;
    /// <summary>
    /// Gate for the EditText chain; Update clears and sets it around StopAllCoroutines when the
    /// page changes.
    /// </summary>
    private bool canEdit;
    private GameManager managerGame;
    /// <summary>
    /// Backing field of currentUI; Start writes it directly to skip the setter's work.
    /// </summary>
    private MainGUI _currentGUI;
    /// <summary>
    /// One-shot flags. A button handler sets one just before assigning currentUI, and the setter's
    /// matching branch reads and clears it to decide which menu to close. The GameMenu branch tests
    /// changingPlane, replaying, resuming, continuing and restoredLife in that order.
    /// </summary>
    private bool resuming;
    private bool goingFromGame;
    private bool replaying;
    private bool changingPlane;
    private bool continuing;
    /// <summary>
    /// When set, the No button on PurchaseMenu returns to GameOver instead of SelectPlane; both
    /// unlock buttons clear it.
    /// </summary>
    private bool isOverMenu;
    private bool restoredLife;
    /// <summary>
    /// Set when PlaneAlert opens, so the next SelectPlane entry only closes the alert.
    /// </summary>
    private bool alertShown;
    [HideInInspector]
    public bool cancelledPurchase;
    /// <summary>
    /// Page index 0 to 2 of the plane strip, cast to JetFighter where the weapons are set up, and
    /// saved to PlayerPrefs "plane" whenever it changes in Update.
    /// </summary>
    private int jetSelected;

    public Color fadeColor;

    private EnemyManager managerEnemy;
    private Rect viewRect;
    private Rect scrollRect;
    /// <summary>
    /// True only after a touch ends on SelectPlane, and cleared by the next touch begin or move.
    /// While it is true, Update keeps snapping the strip toward the current page every frame.
    /// </summary>
    private bool canScroll;
    /// <summary>
    /// Gate for the missile button; CheckMissilePower and the missileCount setter change it.
    /// </summary>
    private bool canLauchMissile;
    /// <summary>
    /// CheckMissilePower writes this field directly, so the missileCount setter's button and text
    /// updates do not run for the starting load.
    /// </summary>
    private int _missileCount;

    public GUIText missileCountText;

    public Transform scrollBox;
    public GUITexture unlock1;
    public GUITexture unlock2;
    public GUITexture fighterPlane;
    public GUITexture bomberPlane;
    public GUITexture restoreButton;

    public GUIText descriptionText;

    /// <summary>
    /// Screen position where the latest touch began; the swipe test in Update measures from it.
    /// </summary>
    private Vector2 startPos;
    private Vector2 endPos;
    /// <summary>
    /// letterIndex is the next character EditText types; timerIndex is the next countdown frame
    /// RestoreLife shows.
    /// </summary>
    private int letterIndex;
    private int timerIndex;

    public JetControl player;

    /// <summary>
    /// Screen.height, taken in Start as the base for every font size set there.
    /// </summary>
    int height;

    /// <summary>
    /// Copied into GameManager.videoAvailable at the end of every screen change. SelectPlane,
    /// Settings and Pause clear it; GameOver and CongratsMenu can set it.
    /// </summary>
    private bool canShowMovie=true;

    /// <summary>
    /// touchID keeps the finger id of a touch that began while it was -1. comfortZone is the
    /// distance in pixels a touch must travel from begin to end before it counts as a swipe.
    /// </summary>
    private int touchID = -1;
    private float comfortZone = 30f;

    private static GUIManager mInstance = null;

    /// <summary>
    /// Strip page 0 to 2 that Update computes each frame. The unlock setters also set it to 1 or 2
    /// after a purchase.
    /// </summary>
    private int page = -1;

    /// <summary>
    /// Lazy singleton: the first call searches the scene for a GUIManager and, if none exists,
    /// creates a GameObject with one; later calls return the cached reference.
    /// </summary>
    public static GUIManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<GUIManager>();

                if (mInstance == null)
                {
                    mInstance = new GameObject("GUIManager").AddComponent<GUIManager>();
                }
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Setting the value that is already current returns at once, so a screen's setup never runs
    /// twice in a row. Otherwise the new value is stored before the switch, so nested assignments
    /// made during setup (by the unlock setters or RestoreLife) see the updated screen.
    /// </summary>
    public MainGUI currentUI
    {
        get
        {
            return _currentGUI;
        }
        set
        {
            if (value == _currentGUI)
            {
                return;
            }
            _currentGUI = value;

            switch (_currentGUI)
            {
                // Entering play. Only the first flag found set is handled and cleared; with none
                // set, this is a fresh start from SelectPlane.
                case MainGUI.GameMenu:
                    charAnim.enabled = false;
                    // jetSelected is cast to JetFighter, so the page chosen on SelectPlane decides
                    // the weapon set and the missile load.
                    CheckMissilePower((JetFighter)jetSelected);
                    if (planeAlert.activeSelf)
                    {
                        ActivateChildren(planeAlert, false);
                    }
                    // Returning from an in-game plane change: the selection screen closes and
                    // CreatePlayer builds the player for the new plane before the camera goes back
                    // to the game layer.
                    if (changingPlane)
                    {
                        changingPlane = false;
						Debug.Log ("Changed Plane");
                        ActivateChildren(selectMenu, false);
                        managerGame.CreatePlayer();
                        mainCamera.cullingMask = gameLayer;
                        Fade.StartAlphaFade(fadeColor, true, 2, 0.2f);
                        fadeMenu.changingPlane = true;
                        fadeMenu.enabled = true;
					} else if (replaying) {
						replaying = false;
						ActivateChildren (overMenu, false);
						managerGame.StartGame ();
						managerAudio.PlayBackgroundMusic (Sound.JetFLying);
						Fade.StartAlphaFade(fadeColor,true,2,0.2f);
                    }
                    else if (resuming)
                    {
                        resuming = false;
                        managerGame.PauseGame(false);
                        ActivateChildren(pauseMenu, false);
                    }
                    else if (continuing)
                    {
                        continuing = false;
                        managerGame.PauseGame(false);
                        managerAudio.PlayBackgroundMusic(Sound.JetFLying);
                        ActivateChildren(congratsMenu, false);
                    }
                    else if (restoredLife)
                    {
                        restoredLife = false;
                        ActivateChildren(restorationMenu, false);
                        managerGame.ReSpawnPlayer();
                    }
                    else
                    {
                        ActivateChildren(selectMenu, false);
                        ActivateChildren(gameMenu, true);
                        ActivateChildren(mainMenu, false);
                        mainCamera.cullingMask = gameLayer;
                        fadeMenu.enabled = true;
                        Fade.StartAlphaFade(fadeColor, true, 1, 0.2f);
                    }
                    mainCamera.GetComponent<Skybox>().enabled = true;
                    // Missile state is set again after the branch, so it matches the plane
                    // whichever path led here.
                    CheckMissilePower((JetFighter)jetSelected);
                    ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
                    break;
                // goingFromGame is set by the Quit and main_menu buttons; in that case the in-game
                // menus close and the camera returns to the GUI layer. Otherwise the player came
                // from Settings or SelectPlane, and both are closed.
                case MainGUI.MainMenu:
                    ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.Default);
                    ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
                    charAnim.enabled = true;
                    if (goingFromGame)
                    {
                        goingFromGame = false;
                        ActivateChildren(pauseMenu, false);
                        ActivateChildren(overMenu, false);
                        mainCamera.cullingMask = guiLayer;
                    }
				else
				{					
					ActivateChildren(settingsMenu, false);
                        ActivateChildren(selectMenu, false);
                    }
                    managerAudio.PlayBackgroundMusic(Sound.MainMenu);
                    ActivateChildren(mainMenu, true);
                    mainCamera.GetComponent<Skybox>().enabled = false;
                    Fade.StartAlphaFade(fadeColor, true, 2, 0.2f,OnFadeFinish);
                    break;
                // Four ways in: back from the plane alert, back from a finished or cancelled
                // purchase, an in-game plane change, or Play on the main menu. Each way closes
                // only its own screen, then selectMenu opens and CheckPlanes refreshes the strip
                // and lock images.
                case MainGUI.SelectPlane:
                    ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.Default);
                    ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
                    canShowMovie = false;
                    charAnim.enabled = false;
                    if (alertShown)
                    {
                        alertShown = false;
                        ActivateChildren(planeAlert, false);
                    }
                    else if (cancelledPurchase)
                    {
                        cancelledPurchase = false;
                        ActivateChildren(purchaseMenu, false);
                    }
                    else if (changingPlane)
                    {
                        ActivateChildren(pauseMenu, false);
                        SBack.enabled = false;
                        mainCamera.cullingMask = guiLayer;
                        Fade.StartAlphaFade(fadeColor, true, 2, 0.2f, OnFadeFinish);
                    }
                    else
                    {
                        SBack.enabled = true;
                        ActivateChildren(mainMenu, false);
                        Fade.StartAlphaFade(fadeColor, true, 2, 0.2f, OnFadeFinish);
                    }
                    ActivateChildren(selectMenu, true);
                    CheckPlanes();
                    mainCamera.GetComponent<Skybox>().enabled = false;
                    managerAudio.PlayBackgroundMusic(Sound.Settings);
                    break;
                case MainGUI.Settings:
                    canShowMovie = false;
                    charAnim.enabled = false;
                    ActivateChildren(mainMenu, false);
                    ActivateChildren(settingsMenu, true);
                    managerAudio.PlayBackgroundMusic(Sound.Settings);
                    Fade.StartAlphaFade(fadeColor, true, 2, 0.2f, OnFadeFinish);
                    ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.Default);
                    ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
                    break;
                case MainGUI.Pause:
                    canShowMovie = false;
                    managerGame.PauseGame(true);
                    ActivateChildren(pauseMenu, true);
                    ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.Default);
                    ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
                    break;
                // The AdMob interstitial is requested before any menu changes. A return from a
                // cancelled purchase only closes that menu; otherwise the score is reported and
                // the game-over menu opens.
                case MainGUI.GameOver:
					admobAd.ShowIntAd ();
                    if(pauseMenu.activeSelf)
                    {
                        ActivateChildren(pauseMenu, false);
                    }
                    if (cancelledPurchase)
                    {
                        cancelledPurchase = false;
                        ActivateChildren(purchaseMenu, false);
                    }
                    else
                    {
                        ReportScore(managerGame.score, "Space_Shootout_leaderboard");
                        ActivateChildren(overMenu, true);
                        managerAudio.PlayBackgroundMusic(Sound.MainMenu);
                        // PlayerPrefs counter of game-over screens. It is 0 when the key is
                        // missing. Stored 0 becomes 1 and stored 1 becomes 2; at 2 it resets to 0
                        // and sets canShowMovie, so every third game over allows a video.
                        int overTime = PlayerPrefs.GetInt("overTime");
						if (overTime >= 2)
						{
							overTime = 0;
							PlayerPrefs.SetInt("overTime", overTime);
							canShowMovie = true;
						}
						else
						{
							overTime++;
							PlayerPrefs.SetInt("overTime", overTime);
						}
                        Fade.StartAlphaFade(fadeColor, true, 2, 0.2f, OnFadeFinish);
						Debug.Log ("overCount");
                    }
                    if (congratsMenu.activeSelf)
                    {
                        ActivateChildren(congratsMenu, false);
                    }
                    mainCamera.GetComponent<Skybox>().enabled = false;
                    break;
                // Pauses the game and shows the badge for the level just finished; level 3 shows
                // congratsImages[2].
                case MainGUI.CongratsMenu:
                    canShowMovie = true;
                    managerGame.PauseGame(true);
                    levelCounter.texture = congratsImages[managerEnemy.level-1];
                    ActivateChildren(congratsMenu, true);
                    managerAudio.PlayBackgroundMusic(Sound.MainMenu);
                    Fade.StartAlphaFade(fadeColor, true, 2, 0.2f, OnFadeFinish);
                    ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.Default);
                    ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
                    break;
                // Closes whichever of the pause, game-over and purchase menus is open before the
                // countdown screen appears.
                case MainGUI.RestoreMenu:
                    if (pauseMenu.activeSelf)
                    {
                        ActivateChildren(pauseMenu, false);
                    }
                    if (overMenu.activeSelf)
                    {
                        ActivateChildren(overMenu, false);
                    }
                    if(purchaseMenu.activeSelf)
                    {
                        ActivateChildren(purchaseMenu, false);
                    }
                    ActivateChildren(restorationMenu, true);
                    // timerIndex is reset before the coroutine starts. RestoreLife then shows
                    // timerImages 0, 1 and 2 for 0.7 s each, about 2.1 s in all, then returns to the
                    // game with restoredLife set. timerImages needs at least three entries.
                    timerIndex = 0;
                    counter.texture = timerImages[0];
                    StartCoroutine(RestoreLife());
                    break;
                // Fills in the confirmation texts for the product in chosenjet; a value not listed
                // leaves the texts as they were.
                case MainGUI.PurchaseMenu:
                    ActivateChildren(purchaseMenu, true);
                    switch(chosenjet)
                    {
                        case JetFighter.Stealth:
						priceText.text = "FOR $1.99 ?";
						planeText.text = "Pirate Hunter with UNLIMITED missiles";
                            break;
                        case JetFighter.Drone:
						priceText.text = "FOR $0.99 ?";
						planeText.text = "Eagle with missiles";
                            break;
                        case JetFighter.MoreLives:
						priceText.text = "And continue playing for $0.99?";
						planeText.text = "More Lives";
                            break;
                    }
                    break;
                // alertShown makes the next SelectPlane entry close this alert. The texts depend
                // on the page's plane, and other pages keep the previous texts.
                case MainGUI.PlaneAlert:
                    alertShown = true;
                    ActivateChildren(planeAlert, true);
                    switch((JetFighter)jetSelected)
                    {
                        case JetFighter.Stealth:
                        textPrice.text = "Unlock FOR $1.99 ?";
						textPlane.text = "Stalker with UNLIMITED missiles";
                            break;
                        case JetFighter.Drone:
                        textPrice.text = "Unlock FOR $0.99 ?";
						textPlane.text = "Drone with missiles";
                            break;
                        default:
                            break;
                    }
                    
                    break;
            }

            // Runs only after a real change, so videoAvailable always follows canShowMovie as the
            // new screen's setup left it.
            GameManager.videoAvailable = canShowMovie;
        }

    }
	/// <summary>
	/// Passed as the completion callback to Fade.StartAlphaFade; it only logs the video counter and
	/// flag.
	/// </summary>
	void OnFadeFinish()
	{
		Debug.Log ("OVERTIME: " + PlayerPrefs.GetInt ("overTime"));
		Debug.Log ("CAN SHOW MOVIE: " + canShowMovie);
	}

    /// <summary>
    /// The setter has three cases. Above 19, for example 20, it only allows launching and leaves
    /// the text alone. Exactly 0 dims the button to alpha 0.2, blocks launching and hides the
    /// count. Any other value, for example 5, shows "5".
    /// </summary>
    public int missileCount
    {
        get
        {
            return _missileCount;
        }
        set
        {
            _missileCount = value;

            Color nColor = missile.color;
            if (_missileCount > 19)
            {
                canLauchMissile = true;
            }
            else if(_missileCount==0)
            {
                missile.color = new Color(nColor.r, nColor.g, nColor.b, 0.2f);
                canLauchMissile = false;
                missileCountText.enabled = false;
            }
            else
            {
                missileCountText.text = string.Empty + missileCount;
            }
        }
    }

    private bool _hasDrone=true;
    /// <summary>
    /// The getter rereads PlayerPrefs "Fighter" (0 when missing) on every call, so the initial true
    /// of the field is replaced on first read. Only setting true persists the unlock and refreshes
    /// the strip; setting false changes the field alone.
    /// </summary>
    public bool hasDrone
    {
        get
        {
            _hasDrone = PlayerPrefs.GetInt("Fighter",0) == 1;
            return _hasDrone;
        }
        set
        {
            _hasDrone = value; 
            if(_hasDrone)
            {
                PlayerPrefs.SetInt("Fighter", 1);
                fighterPlane.texture = fighterUnlocked;
                unlock1.enabled = false;
                // Unlocked while the purchase screen is open. During an in-game plane change it
                // saves the plane and enters GameMenu first. Both branches then end by setting
                // cancelledPurchase and switching to SelectPlane, whose setter closes only
                // purchaseMenu.
                if(_currentGUI==MainGUI.PurchaseMenu)
                {
                    if(changingPlane)
                    {
                        PlayerPrefs.SetInt("plane", 4);
                        currentUI = MainGUI.GameMenu;
                    }
                    else
                    {
                        cancelledPurchase = true;
                        page = 1;
                        currentUI = MainGUI.SelectPlane;
                    }
					cancelledPurchase = true;
                    currentUI = MainGUI.SelectPlane;
                    
                }
                else if(_currentGUI == MainGUI.PlaneAlert)
                {
                    alertShown = true;
                    cancelledPurchase = false;
                    currentUI = MainGUI.SelectPlane;
                }
            }

            // Tests the backing fields as last read or set, not PlayerPrefs; the restore button is
            // hidden once both planes are owned.
            if(_hasStealth && _hasDrone)
            {
                restoreButton.enabled = false;
            }
        }
    }
    private bool _hasStealth=true;
    /// <summary>
    /// Same pattern as hasDrone, using PlayerPrefs "Bomber", the bomber images, unlock2, page 2 and
    /// saved plane 5.
    /// </summary>
    public bool hasStealth
    {
        get
        {
            _hasStealth = PlayerPrefs.GetInt("Bomber",0) == 1;
            return _hasStealth;
        }
        set
        {
            _hasStealth = value; 
            if(_hasStealth)
            {
                PlayerPrefs.SetInt("Bomber", 1);
                bomberPlane.texture = bomber;
                unlock2.enabled = false;
                if(_currentGUI==MainGUI.PurchaseMenu)
                {
                    if(changingPlane)
                    {
                        PlayerPrefs.SetInt("plane", 5);
                        currentUI = MainGUI.GameMenu;
                    }
                    else
                    {
                        cancelledPurchase = true;
                        page = 2;
                        currentUI = MainGUI.SelectPlane;
                    }
					cancelledPurchase = true;
                    currentUI = MainGUI.SelectPlane;
                    
                }
                else if(_currentGUI == MainGUI.PlaneAlert)
                {
                    alertShown = true;
                    cancelledPurchase = false;
                    currentUI = MainGUI.SelectPlane;
                }
            }

            if(_hasStealth && _hasDrone)
            {
                restoreButton.enabled = false;
            }
        }
    }

    /// <summary>
    /// Runs before Start, so the manager references exist before Start plays music. The counter
    /// font scales with width: 1080 px gives 1080 / 25 = 43 in integer division.
    /// </summary>
    void Awake()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts on plane 0.
        jetSelected = PlayerPrefs.GetInt("plane");
        page = jetSelected;
        managerAudio = AudioManager.instance;
        managerEnemy = EnemyManager.instance;
        managerGame = GameManager.instance;
        missileCountText.fontSize = Screen.width / 25;
    }


    /// <summary>
    /// Each link raises the description alpha by 0.0065, waits 0.01 s and starts a fresh coroutine.
    /// The chain stops once (int)alpha reaches 1; from alpha 0 that takes about 154 links, roughly
    /// 1.5 s plus frame time.
    /// </summary>
    IEnumerator FadeIn()
    {
        Color mColor = descriptionText.color;
        mColor.a += .0065f;
        if ((int)mColor.a==1)
        {
            Debug.Log("Finish...");
            yield break;
        }
        descriptionText.color = mColor;
        yield return new WaitForSeconds(0.01f);
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// Types the text one character every 0.02 s using the field letterIndex as the cursor.
    /// letterIndex must be reset to 0 before starting, and clearing canEdit ends the chain.
    /// </summary>
    IEnumerator EditText(char[] text)
    {
        if (canEdit && letterIndex < text.Length)
        {
            descriptionText.text += text[letterIndex++];
            yield return new WaitForSeconds(0.02f);
            // Starts a new coroutine for each character instead of looping, so StopAllCoroutines
            // ends the chain whichever link is running.
            StartCoroutine(EditText(text));
        }
        else
        {
            yield break;
        }
    }

    /// <summary>
    /// The test for 3 runs at the start of a new link, so the last image stays up for its full 0.7
    /// s before the switch back to GameMenu.
    /// </summary>
    IEnumerator RestoreLife()
    {
        if (timerIndex >= 3)
        {
            timerIndex = 0;
            restoredLife = true;
            currentUI = MainGUI.GameMenu;
            StopCoroutine("RestoreLife");
            yield return null;
        }

        else if (timerIndex < 3)
        {
            counter.texture = timerImages[timerIndex++];
            yield return new WaitForSeconds(0.7f);
            StartCoroutine(RestoreLife());
        }
    }

    /// <summary>
    /// Callback for Social.localUser.Authenticate; it only logs the result.
    /// </summary>
    void OnAuthCB(bool result)
    {
        Debug.Log("GPGUI: Got Login Response: " + result);
    }

    /// <summary>
    /// Runs after Awake has found the managers, and sets up the first screen without going through
    /// the currentUI setter.
    /// </summary>
    void Start()
    {
				
		admobAd = GameObject.Find("AdMob").GetComponent<MyAdMob>();
        // The saved plane stays chosen when it can be played. A locked one falls back to the free
        // plane, whose page the box starts on.
        page = (jetSelected == 1 && hasDrone) || (jetSelected == 2 && hasStealth) ? jetSelected : 0;

        // Sign-in is attempted only when some network is reachable and the local user is not
        // already signed in.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate(OnAuthCB);
            }
        }

        // Falls back to the scene's main camera when none is assigned in the inspector.
        if (!mainCamera)
        {
            mainCamera = Camera.main ;
        }
        
        height = Screen.height;

        jetSelected = PlayerPrefs.GetInt("plane");
        CheckPlanes();

        // Fonts scale with screen height. At 1080 px, integer division gives 51 for the
        // description, 54 for price and buy texts and 67 for the plane name; the alert texts copy
        // these sizes.
        descriptionText.fontSize = height/21;

        priceText.fontSize = height / 20;
        buyText.fontSize = height / 20;
        planeText.fontSize = height / 16;
        textPlane.fontSize = planeText.fontSize;
        textPrice.fontSize = priceText.fontSize;
        textAlert.fontSize = priceText.fontSize;
        // Assigned to the field, not currentUI, so the setter's MainMenu branch does not run. The
        // lines below repeat its camera, skybox, music and fade steps, and a later assignment of
        // MainMenu returns early.
        _currentGUI = MainGUI.MainMenu;
        mainCamera.cullingMask = guiLayer;
        mainCamera.GetComponent<Skybox>().enabled = false;
        managerAudio.PlayBackgroundMusic(Sound.MainMenu);
        Fade.StartAlphaFade(fadeColor, true, 2, 0.2f);
        ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        ChartboostSDK.CBExternal.cacheMoreApps(ChartboostSDK.CBLocation.Default);
        // videoAvailable is a static field, so it holds the value copied by the last screen change
        // made before this Start.
        if (GameManager.videoAvailable)
		{
			AdColonyManager.instance.ShowVideoAd ();
		}
        CheckSound();
    }

    /// <summary>
    /// Places the strip on the saved plane only if that plane is playable: x = 0, -0.45 and -0.9
    /// for pages 0, 1 and 2. A locked saved plane 1 or 2 leaves the strip and the text unchanged.
    /// It then sets each plane's locked or unlocked image and its unlock button.
    /// </summary>
    void CheckPlanes()
    {
        switch (jetSelected)
        {
            case 1:
                if (hasDrone)
                {
                    scrollBox.position = new Vector3(-.45f, 0, 0);
			        descriptionText.text = "BULLETS AND LIMITED MISSILES";
                }
                break;
            case 2:
                if (hasStealth)
                {
                    scrollBox.position = new Vector3(-.9f, 0, 0);
			        descriptionText.text = "UNLIMITED BULLETS AND MISSILES";
                }
            break;
            default:
			    scrollBox.position = new Vector3(0, 0, 0);
			    descriptionText.text = "BULLETS ONLY";
                break;
        }

        int count = 0;
        if (hasDrone)
        {
            count++;
            fighterPlane.texture = fighterUnlocked;
            unlock1.enabled = false;
        }
        else
        {
            fighterPlane.texture = fighterLocked;
            unlock1.enabled = true;
        }
        if (hasStealth)
        {
            count++;
            bomberPlane.texture = bomber;
            unlock2.enabled = false;
        }
        else
        {
            bomberPlane.texture = bomberLocked;
            unlock2.enabled = true;
        }
        if (count == 2)
        {
            restoreButton.enabled = false;
        }
    }

    void CheckSound()
    {
        if (managerAudio.canPlaySound)
        {
            sound.texture = onImage;
        }
        else
        {
            sound.texture = offImage;
        }
    }

    /// <summary>
    /// Resets missile state, then arms it by plane. An owned Drone gets 20 missiles with the
    /// counter shown, and an owned Stealth 10000 with the counter hidden. M346 or an unowned plane
    /// gets none, and the button's look is left as it was.
    /// </summary>
    public void CheckMissilePower(JetFighter fighter)
    {
        lastMissileFireTime = 0;
        canLauchMissile = false;
        switch (fighter)
        {
            case JetFighter.M346:
                canLauchMissile = false;
                break;
            case JetFighter.Drone:
                if (hasDrone)
                {
                    canLauchMissile = true;
                    missile.enabled = true;
                    _missileCount = 20;
					Color mColor = missile.color;
                    mColor.a = 1f;
                    missile.color = mColor;
                    missileCountText.enabled = true;
                }
                break;
            case JetFighter.Stealth:
                if (hasStealth)
                {
                    missile.enabled = true;
                    canLauchMissile = true;
                    _missileCount = 10000;
					Color mColor = missile.color;
                    mColor.a = 1f;
                    missile.color = mColor;
                    missileCountText.enabled = false;
                }
                break;
        }
        if (!canLauchMissile)
        {
            
        }
        else
        {
            // The count text is written only when launching is allowed; 20, the full Drone load,
            // would not be written by the missileCount setter, which skips text above 19.
            missileCountText.text = string.Empty + _missileCount;
        }
    }

    void CheckEffect()
    {
        if(managerAudio.canPlayFX)
        {
            soundFX.texture = onImage;
        }
        else
        {
            soundFX.texture = offImage;
        }
    }

    /// <summary>
    /// On Android the back key is offered to Chartboost first; if it returns true (it handled the
    /// key) the rest of the frame is skipped, otherwise the app quits.
    /// </summary>
    void Update()
    {	
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
                if(ChartboostSDK.CBExternal.onBackPressed())
                {
                    return;
                }
                Application.Quit();
			}
		}

        bool move = false;
        float delta=0;
        // Copy of the strip position taken once per frame; drags change it and the snap below
        // starts from it.
        Vector3 pos = scrollBox.position;
        foreach (Touch touch in Input.touches)
        {

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    if (touchID == -1)
                    {
                        touchID = touch.fingerId;
                    }
                    // Overwritten by every touch that begins, so with several fingers the swipe is
                    // measured from the last one down.
                    startPos = touch.position;
                    canScroll = false;
                    break;

                case TouchPhase.Moved:

                    // Drags move the strip by deltaPosition.x * 0.1 * deltaTime, clamped to
                    // -0.9..0, the span of the three pages. A 200 px drag in a 1/60 s frame moves
                    // it about 0.33.
                    if (_currentGUI == MainGUI.SelectPlane)
                    {
                        pos.x += touch.deltaPosition.x * 0.1f * Time.deltaTime;
                        pos.x = Mathf.Clamp(pos.x, -0.9f, 0);

                        scrollBox.position = pos;
                    }
                    canScroll = false;
                    break;

                case TouchPhase.Ended:

                    Vector3 endPos = touch.position;

                    // A swipe needs more than 30 px between begin and end, with horizontal travel
                    // larger than vertical. From (100, 300) to (40, 310): distance about 60.8,
                    // delta -60 against 10, so it counts, and delta < 0 later means the next page.
                    if (_currentGUI == MainGUI.SelectPlane)
                    {
                        float d = Vector2.Distance(startPos, endPos);

                        if (d > comfortZone)
                        {
                            delta = endPos.x - startPos.x;
                            float deltaY = endPos.y - startPos.y;

                            if (Mathf.Abs(delta) > Mathf.Abs(deltaY))
                            {
                                move = true;
                            }
                        }
                    }
                    if (currentUI == MainGUI.SelectPlane)
                    {
                        canScroll = true;
                    }
                    else
                    {
                        canScroll = false;
                    }

                    // Every ended touch is also tested against the buttons of the current screen.
                    CheckUI(touch);
                    break;
                case TouchPhase.Canceled:
                    break;
            }
        }
        // The right arrow counts as a forward move. If canScroll is set, page is rebuilt from
        // jetSelected below; otherwise the sync at the end of Update keeps this increment.
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            move = true;
            page++;
        }

        if (mouseEnabled)
        {
            if (Input.GetMouseButtonUp(0))
            {
                CheckUIMouse();
            }
        }


        // page restarts from jetSelected. A swipe steps it by one and clamps to 0..2, so a left
        // swipe on page 2 stays on 2; without a swipe the strip position decides.
        if (canScroll)
        {
            page = jetSelected;
            if (move)
            {
                if (delta < 0)
                {
                    page++;
                }
                else
                {
                    page--;
                }
                page = Mathf.Clamp(page, 0, 2);
            }
            else
            {
                // Without a swipe, the page comes from the box position: above -0.25 it snaps to
                // page 0, down to -0.69 to page 1, below that to page 2.
                if (pos.x > -0.25f)
                {
                    page = 0;
                }
                else if (pos.x < -0.25f && pos.x > -0.69f)
                {
                    page = 1;
                }
                else if (pos.x < -0.69f)
                {
                    page = 2;
                }
            }
            string desc = string.Empty;
            switch (page)
            {
                case 0:
                    // MoveTowards moves at most Time.deltaTime units per frame, one unit per
                    // second, so snapping from 0 to -0.45 takes about 0.45 s spread over frames
                    // while canScroll stays set.
                    scrollBox.position = Vector3.MoveTowards(pos, new Vector3(0, pos.y, pos.z), Time.deltaTime);
                    desc = "MACHINE GUN";
                    break;
                case 1:
                    scrollBox.position = Vector3.MoveTowards(pos, new Vector3(-.45f, pos.y, pos.z), Time.deltaTime);
                    desc = "MACHINE GUN AND MISSILES";
                    break;
                default:
                    scrollBox.position = Vector3.MoveTowards(pos, new Vector3(-.9f, pos.y, pos.z), Time.deltaTime);
                    desc = "UNLIMITED WEAPONS... ENJOY ! ";
                    break;
            }

            // On a page change the choice is saved and the swipe sound plays. StopAllCoroutines
            // ends any running typing chain, and also any other coroutine of this component,
            // before EditText starts over from letter 0.
            if(jetSelected!=page)
            {
                jetSelected = page;
                PlayerPrefs.SetInt("plane", jetSelected);
                managerAudio.PlayEffect(SoundEffect.Swipe);
                canEdit = false;
                StopAllCoroutines();
                letterIndex = 0;
                canEdit = true;
                descriptionText.text = string.Empty;
                StartCoroutine(EditText(desc.ToCharArray()));
            }
        }
        // Keeps jetSelected and the saved "plane" in step with page when it changed outside the
        // snap block.
        if(jetSelected!=page)
        {
            jetSelected = page;
            PlayerPrefs.SetInt("plane", jetSelected);
        }
    }
    

    /// <summary>
    /// Input.mousePosition is in screen pixels, the space HitTest expects. In each screen the
    /// else-if order means only the first button hit acts.
    /// </summary>
    void CheckUIMouse()
    {
        Vector2 pos = Input.mousePosition;
        switch (_currentGUI)
        {
            case MainGUI.MainMenu:
                if (play.HitTest(pos)) 
				{
					currentUI = MainGUI.SelectPlane;
                    managerAudio.PlayEffect(SoundEffect.Button);
				}
				else if (settings.HitTest(pos)) 
				{
                    currentUI = MainGUI.Settings;
                    managerAudio.PlayEffect(SoundEffect.Button);
                } 
				else if (moreApps.HitTest(pos))
				{
                    ChartboostSDK.CBExternal.showMoreApps(ChartboostSDK.CBLocation.Default);
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
				else if (leaderboard.enabled && leaderboard.HitTest(pos))
				{
					Social.ShowLeaderboardUI ();
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.SelectPlane:
                if (SPlay.HitTest(pos))
                {
                    // Play starts only on the free plane or an unlocked one; on a locked plane
                    // only the click sound plays.
                    if(jetSelected==0 || (jetSelected==1 && hasDrone)||(jetSelected==2 && hasStealth))
                    {
                        currentUI = MainGUI.GameMenu;
                    }
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if(!changingPlane && SBack.HitTest(pos))
                {
                    currentUI = MainGUI.MainMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (!_hasDrone && unlock1.HitTest(pos))
                {
                    isOverMenu = false;
                    chosenjet = JetFighter.Drone;
                    currentUI = MainGUI.PurchaseMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (!_hasStealth && unlock2.HitTest(pos))
                {
                    isOverMenu = false;
                    chosenjet = JetFighter.Stealth;
                    currentUI = MainGUI.PurchaseMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.Settings:
                if (sound.HitTest(pos))
                {
                    managerAudio.canPlaySound = !managerAudio.canPlaySound;
                    CheckSound();
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (soundFX.HitTest(pos))
                {
                    managerAudio.canPlayFX = !managerAudio.canPlayFX;
                    CheckEffect();
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (setBack.HitTest(pos))
                {
                    currentUI = MainGUI.MainMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.GameMenu:
                if (pause.HitTest(pos))
                {
                    currentUI = MainGUI.Pause;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (canLauchMissile && missile.HitTest(pos))
                {
                    float time = Time.time;
                    // The gap is cut to whole seconds before the 0.7 test, so at least one full
                    // second must pass: 0.9 s becomes 0 and fails, 1.2 s becomes 1 and passes.
                    int timeGap = (int)(time - lastMissileFireTime);
                    if (timeGap > 0.7f)
                    {
                        managerEnemy.LaunchMissile();
                    }
                }
                else if (fire.HitTest(pos))
                {
                    float time = Time.time;
                    // At most one bullet per 0.15 s, under seven a second, however often the
                    // button is hit.
                    if (time - fireTime > 0.15f)
                    {
                        fireTime = time;
                        managerEnemy.SpawnBullet();
                        managerAudio.PlayEffect(SoundEffect.Fire);
                    }
                }
                else if (changePlaneInGame.HitTest(pos))
                {
                    changingPlane = true;
                    managerGame.PauseGame(true);
                    currentUI = MainGUI.SelectPlane;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.Pause:
                if (Quit.HitTest(pos))
                {
                    // Collision detection on the player is turned off before StopGame, and
                    // goingFromGame tells the MainMenu branch to close the in-game menus.
                    goingFromGame = true;
                    player.candetectCollision = false;
			        currentUI = MainGUI.MainMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                    managerGame.StopGame();
                }
                else if (Resume.HitTest(pos))
                {
                    resuming = true;
                    currentUI = MainGUI.GameMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (changePlane.HitTest(pos))
                {
                    changingPlane = true;
                    currentUI = MainGUI.SelectPlane;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.GameOver:
                if (main_menu.HitTest(pos))
                {
                    goingFromGame = true;
                    managerAudio.PlayEffect(SoundEffect.Button);
                    currentUI = MainGUI.MainMenu;
                    managerGame.StopGame();
                }
                else if (play_again.HitTest(pos))
                {
                    // The setter's replaying branch runs inside the currentUI assignment, after
                    // StopGame and before the StartGame call on the next line.
                    replaying = true;
                    managerGame.StopGame();
                    managerAudio.PlayEffect(SoundEffect.Button);
                    currentUI = MainGUI.GameMenu;
                    managerGame.StartGame();
                }
                break;
            case MainGUI.CongratsMenu:
                if (continueButton.HitTest(pos))
                {
                    continuing = true;
                    currentUI = MainGUI.GameMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.PurchaseMenu:
                // Only sends the purchase request; the screen is not changed here.
                if(yes.HitTest(pos))
                {
                    cancelledPurchase = false;
                    switch(chosenjet)
                    {
                        case JetFighter.Stealth:
                            Debug.Log("Stealth" + SmartIAP.Instance().GetItemPrice("com.example.spaceshooter.stealth"));
                            SmartIAP.Instance().Purchase("com.example.spaceshooter.stealth");
                            break;
                        case JetFighter.Drone:
                            Debug.Log("Drone" + SmartIAP.Instance().GetItemPrice("com.example.spaceshooter.drone"));
                            SmartIAP.Instance().Purchase("com.example.spaceshooter.drone");
                            break;
                        case JetFighter.MoreLives:
                            Debug.Log("Lives");
                            SmartIAP.Instance().Purchase("com.example.spaceshooter.morelives");
                            break;
                    }

                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if(no.HitTest(pos))
                {
                    // cancelledPurchase makes the next screen close only purchaseMenu; isOverMenu
                    // decides whether that screen is GameOver or SelectPlane.
                    cancelledPurchase = true;
                    if(isOverMenu)
                    {
                        isOverMenu = false;
                        currentUI = MainGUI.GameOver;
                    }
                    else
                    {
                        currentUI = MainGUI.SelectPlane;
                    }
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.PlaneAlert:
                // Use returns to selection; the other button buys the plane on the current page,
                // and other pages do nothing.
                if(useButton.HitTest(pos))
                {
                    currentUI = MainGUI.SelectPlane;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if(unlock2Button.HitTest(pos))
                {
                    switch((JetFighter)jetSelected)
                    {
                        case JetFighter.Stealth:
                            SmartIAP.Instance().Purchase("com.example.spaceshooter.stealth");
                            break;
                        case JetFighter.Drone:
                            SmartIAP.Instance().Purchase("com.example.spaceshooter.drone");
                            break;
                    }
                    
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Touch version of CheckUIMouse with the same per-screen tests.
    /// </summary>
    void CheckUI(Touch touch)
    {
        // Touch positions are screen pixels like the mouse path, so the same HitTest calls apply.
        Vector2 pos = touch.position;
        switch (_currentGUI)
        {
            case MainGUI.MainMenu:
                if (play.HitTest(pos))
                {
                    currentUI = MainGUI.SelectPlane;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (settings.HitTest(pos))
                {
                    currentUI = MainGUI.Settings;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (moreApps.HitTest(pos))
                {
                    ChartboostSDK.CBExternal.showMoreApps(ChartboostSDK.CBLocation.Default);
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (leaderboard.enabled && leaderboard.HitTest(pos))
                {
                    Social.ShowLeaderboardUI();
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.SelectPlane:
                if (SPlay.HitTest(pos))
                {
                    if (jetSelected == 0 || (jetSelected == 1 && hasDrone) || (jetSelected == 2 && hasStealth))
                    {
                        currentUI = MainGUI.GameMenu;
                    }
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (!changingPlane && SBack.HitTest(pos))
                {
                    currentUI = MainGUI.MainMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (!_hasDrone && unlock1.HitTest(pos))
                {
                    isOverMenu = false;
                    chosenjet = JetFighter.Drone;
                    currentUI = MainGUI.PurchaseMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (!_hasStealth && unlock2.HitTest(pos))
                {
                    isOverMenu = false;
                    chosenjet = JetFighter.Stealth;
                    currentUI = MainGUI.PurchaseMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.Settings:
                if (sound.HitTest(pos))
                {
                    managerAudio.canPlaySound = !managerAudio.canPlaySound;
                    CheckSound();
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (soundFX.HitTest(pos))
                {
                    managerAudio.canPlayFX = !managerAudio.canPlayFX;
                    CheckEffect();
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (setBack.HitTest(pos))
                {
                    currentUI = MainGUI.MainMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.GameMenu:
                if (pause.HitTest(pos))
                {
                    currentUI = MainGUI.Pause;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (canLauchMissile && missile.HitTest(pos))
                {
                    float time = Time.time;
                    // Same whole-second rule as the mouse path: 0.9 s fails, 1.2 s passes.
                    int timeGap = (int)(time - lastMissileFireTime);
                    if (timeGap > 0.7f)
                    {
                        managerEnemy.LaunchMissile();
                    }
                }
                else if (fire.HitTest(pos))
                {
                    float time = Time.time;
                    if (time - fireTime > 0.15f)
                    {
                        fireTime = time;
                        managerEnemy.SpawnBullet();
                        managerAudio.PlayEffect(SoundEffect.Fire);
                    }
                }
                else if (changePlaneInGame.HitTest(pos))
                {
                    changingPlane = true;
                    managerGame.PauseGame(true);
                    currentUI = MainGUI.SelectPlane;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.Pause:
                if (Quit.HitTest(pos))
                {
                    goingFromGame = true;
                    player.candetectCollision = false;
                    currentUI = MainGUI.MainMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                    managerGame.StopGame();
                }
                else if (Resume.HitTest(pos))
                {
                    resuming = true;
                    currentUI = MainGUI.GameMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (changePlane.HitTest(pos))
                {
                    changingPlane = true;
                    currentUI = MainGUI.SelectPlane;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.GameOver:
                if (main_menu.HitTest(pos))
                {
                    goingFromGame = true;
                    managerAudio.PlayEffect(SoundEffect.Button);
                    currentUI = MainGUI.MainMenu;
                    managerGame.StopGame();
                }
                else if (play_again.HitTest(pos))
                {
                    replaying = true;
                    managerGame.StopGame();
                    managerAudio.PlayEffect(SoundEffect.Button);
                    currentUI = MainGUI.GameMenu;
                    managerGame.StartGame();
                }
                break;
            case MainGUI.CongratsMenu:
                if (continueButton.HitTest(pos))
                {
                    continuing = true;
                    currentUI = MainGUI.GameMenu;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.PurchaseMenu:
                if (yes.HitTest(pos))
                {
                    cancelledPurchase = false;
                    switch (chosenjet)
                    {
                        case JetFighter.Stealth:
                            Debug.Log("Stealth" + SmartIAP.Instance().GetItemPrice("com.example.spaceshooter.stealth"));
                            SmartIAP.Instance().Purchase("com.example.spaceshooter.stealth");
                            break;
                        case JetFighter.Drone:
                            Debug.Log("Drone" + SmartIAP.Instance().GetItemPrice("com.example.spaceshooter.drone"));
                            SmartIAP.Instance().Purchase("com.example.spaceshooter.drone");
                            break;
                        case JetFighter.MoreLives:
                            Debug.Log("Lives");
                            SmartIAP.Instance().Purchase("com.example.spaceshooter.morelives");
                            break;
                    }
                    
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (no.HitTest(pos))
                {
                    cancelledPurchase = true;
                    if (isOverMenu)
                    {
                        isOverMenu = false;
                        currentUI = MainGUI.GameOver;
                    }
                    else
                    {
                        currentUI = MainGUI.SelectPlane;
                    }
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            case MainGUI.PlaneAlert:
                if (useButton.HitTest(pos))
                {
                    currentUI = MainGUI.SelectPlane;
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                else if (unlock2Button.HitTest(pos))
                {
                    switch ((JetFighter)jetSelected)
                    {
                        case JetFighter.Stealth:
                            SmartIAP.Instance().Purchase("com.example.spaceshooter.stealth");
                            break;
                        case JetFighter.Drone:
                            SmartIAP.Instance().Purchase("com.example.spaceshooter.drone");
                            break;
                    }
                    
                    managerAudio.PlayEffect(SoundEffect.Button);
                }
                break;
            default:
                break;
        }
    }

    private void ScoreReportCallback(bool result)
    {
        Debug.Log("Score reported: )" + result);
    }
    /// <summary>
    /// Called on each full GameOver entry with GameManager's score; Social.ReportScore reports
    /// asynchronously and answers through ScoreReportCallback.
    /// </summary>
    private void ReportScore(long score, string leaderboardID)
    {
        Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
        Social.ReportScore(score, leaderboardID, ScoreReportCallback);
    }

    /// <summary>
    /// Sets every object in the subtree, not just the root, so a child hidden on its own is shown
    /// again whenever its parent is shown.
    /// </summary>
    void ActivateChildren(GameObject g,bool active)
    {
        g.SetActive(active);
        foreach (Transform child in g.transform)
        {
            ActivateChildren(child.gameObject, active);
        }
    }
}
