/*
 * Runs the game's top-level flow as one Unity component. It loads settings, swaps additively
 * loaded background scenes, plays music tracks, and moves between the intro, menu, level select,
 * play, pause, options, credits, level-complete and upsell screens. Most transitions are
 * coroutines: they fade the camera out by SendMessage, wait Globals.FadeOutTime, call
 * SetBackground and fade back in. Static fields such as BackgroundID, inDialog, NextLevel and the
 * loader, credits, options and level-complete handles carry state that other scripts read. Several
 * coroutines poll on short waits until a scene object appears or is destroyed before they go on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class MainGame : MonoBehaviour {
    /// <summary>
    /// Sets defaults for startLevel, FPS and firstFrame. FPS is later applied as
    /// Application.targetFrameRate in Start. Inspector values serialized on the component replace
    /// these after construction.
    /// </summary>
    public MainGame() {
        this.startLevel = 4;
        this.FPS = 60;
        this.firstFrame = true;
    }
    [NonSerialized]
    public static bool _DemoGame;
    [NonSerialized]
    public static bool TimedMode = true;
    [NonSerialized]
    public static int FinalLevel = 100;
    [NonSerialized]
    public static int UnlockedLevels = 4;
    [NonSerialized]
    public static int MaxLevel = 1;
    [NonSerialized]
    public static int playingtrack = -100;
    [NonSerialized]
    public static int BackgroundID = 21;
    public bool DemoGame;
    /// <summary>
    /// Scene names indexed by track id, passed to MusicScript.Load. The menu uses id 0, the
    /// game-complete and credits screens use 13, the level-complete panel uses 14, and levels use 1
    /// to 5 through SetMusic.
    /// </summary>
    public string[] musicTrackScene;
    [NonSerialized]
    public static GameObject gameBoard;
    public GameBoard gameBoardScript;
    public CameraMove cameraScript;
    public GameObject CameraObject;
    public GameObject snowParticles;
    public GameObject snowParticlesPrefab;
    public GameObject Background;
    public GameObject LoadingObject;
    public GameObject Options;
    public GameObject Credits;
    public GameObject LevelComplete;
    public GameObject GameComplete;
    public GameObject HelpObject;
    public GameObject sparkles;
    public GameObject fire;
    public Timer timer;
    public GameObject PauseMenu;
    public GameObject UpsellScreen;
    public GameObject GreyIntro;
    public int startLevel;
    public int FPS;
    public AudioClip GlobalClickSound;
    [NonSerialized]
    public static AudioClip _GlobalClickSound;
    public AudioClip HoHoHo;
    public AudioClip tick;
    public GameObject PaySuccess;
    public GameObject PayFail;
    [NonSerialized]
    public static bool MusicEnabled;
    [NonSerialized]
    public static bool SFXEnabled;
    [NonSerialized]
    public static bool TipsEnabled;
    [NonSerialized]
    public static bool TabletEnabled;
    [NonSerialized]
    public static float pitchChange;
    [NonSerialized]
    public static int NextLevel;
    [NonSerialized]
    public static AudioSource _audioContext;
    public GameObject US;
    public GameObject ContinueButton;
    public GameObject StartButton;
    public GameObject LevelSelect;
    /// <summary>
    /// The open level-select instance, created in ContinueGame. Whether it is null decides whether
    /// OnMenuHit and Quit go back to the menu or quit.
    /// </summary>
    private GameObject LevelSelectGO;
    public GameObject SDGameBoardPrefab;
    public GameObject HDGameBoardPrefab;
    [NonSerialized]
    public static GameObject loader;
    public bool firstFrame;
    public float touchedtime;
    [NonSerialized]
    public static GameObject ErrorObject;
    [NonSerialized]
    public static int completedLevel;
    [NonSerialized]
    public static GameObject LCObject;
    public bool inGameCompleteScreen;
    [NonSerialized]
    public static int inDialog;
    [NonSerialized]
    public static GameObject options;
    [NonSerialized]
    public static GameObject credits;
    [NonSerialized]
    public static bool inPauseMenu;
    [NonSerialized]
    public static bool alreadystarted;
    [NonSerialized]
    public static bool inInstructions;
    /// <summary>
    /// The level started last. Restart replays it, and StartGameFrom only fades the music when the
    /// new level differs.
    /// </summary>
    public int lastLevel;
    [NonSerialized]
    public static float camPosX;
    [NonSerialized]
    public static bool SettingBackground;
    /// <summary>
    /// SetBackground ignores any call made within 0.4 seconds of the last one it accepted.
    /// </summary>
    public float lastBackgroundChange;
    [NonSerialized]
    public static GameObject BackgroundObject;
    public virtual void ViewMoreGames() {
        if (!Globals.isTablet) Application.OpenURL("itms-apps://itunes.com/apps/sampledeveloper"); else Application.OpenURL("itms-apps://itunes.com/apps/sampledeveloper");
    }
    /// <summary>
    /// Later checks override earlier ones. The count starts at 4, product 0 gives 50 only off
    /// tablet, product 1 gives 50, products 2 or 3 give 100, and off tablet the result is capped at
    /// 50. Example: owning product 2 on a phone gives 100, which is capped to 50; on a tablet it
    /// stays 100.
    /// </summary>
    public static int GetUnlockedLevels() {
        int i = 4;
        if (IAP.ProductOwned(0) && !Globals.isTablet) i = 50;
        if (IAP.ProductOwned(1)) i = 50;
        if (IAP.ProductOwned(2)) i = 100;
        if (IAP.ProductOwned(3)) i = 100;
        if (i > 50 && !Globals.isTablet) i = 50;
        UnlockedLevels = i;
        return i;
    }
    /// <summary>
    /// Shows the upsell screen on background 25 (tablet) or 26, then waits for that screen's
    /// background object to go away. It then refreshes the unlocked count and goes back either to
    /// the menu or to level select.
    /// </summary>
    public virtual System.Collections.IEnumerator ShowUpsell() {
        {
            MainGame.FadeOut();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            PlayTrack(0);
            // Saved before SetBackground overwrites BackgroundID, so the previous screen can be
            // restored.
            int bkgid = BackgroundID;
            if (Globals.isTablet) yield return StartCoroutine_Auto(SetBackground(25)); else yield return StartCoroutine_Auto(SetBackground(26));
            MainGame.FadeIn();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            // Background now holds the BKG object SetBackground just loaded. Unity's overloaded
            // null check turns false once it is destroyed, and only then does the loop end.
            GameObject go = Background;
            while (go) yield return new WaitForSeconds(0.1f);
            // Recomputed here so ownership that changed while the upsell was showing is reflected
            // in UnlockedLevels.
            GetUnlockedLevels();
            // Background 20 is the one restartMenu loads, so an upsell reached from the menu
            // returns to the menu.
            if (bkgid == 20) {
                MainGame.FadeOut();
                yield return new WaitForSeconds(Globals.FadeOutTime);
                yield return StartCoroutine_Auto(SetBackground(bkgid));
                StartCoroutine_Auto(restartMenu());
            } else {
                yield return StartCoroutine_Auto(SetBackground(bkgid));
                if (!LCObject) StartCoroutine_Auto(BackToLevelSelect());
            }
            yield return new WaitForSeconds(0.1f);
            MainGame.FadeIn();
        }
    }
    /// <summary>
    /// Setting gameStarted makes Quit take its in-game branch, which returns to the menu, instead
    /// of calling Application.Quit.
    /// </summary>
    public virtual void UpsellClosed() {
        GameBoard.gameStarted = true;
        StartCoroutine_Auto(Quit());
    }
    public virtual void EnableMenuSparkles() {
    }
    public virtual void DisableMenuSparkles() {
    }
    /// <summary>
    /// Static so any script can play a sound. It goes through _audioContext, which must already be
    /// set by Awake, and plays nothing while SFX are disabled.
    /// </summary>
    public static void PlaySFX(AudioClip audioClip) {
        PlaySFX(audioClip, true);
    }
    public static void PlaySFX(AudioClip audioClip, bool changepitch) {
        {
            if (MainGame.SFXEnabled) _audioContext.PlayOneShot(audioClip);
        }
    }
    public virtual void PlayClick() {
        {
            if (MainGame.SFXEnabled) audio.PlayOneShot(GlobalClickSound);
        }
    }
    public virtual void HideContinue() {
    }
    public virtual void ShowContinue() {
    }
    /// <summary>
    /// Chooses the SD or HD board prefab by Globals.isTablet, caches its GameBoard component, and
    /// looks up a scene object named "Timer" for its Timer component.
    /// </summary>
    public virtual void InitGameBoard() {
        if (!Globals.isTablet) gameBoard = (GameObject) Instantiate(SDGameBoardPrefab); else gameBoard = (GameObject) Instantiate(HDGameBoardPrefab);
        gameBoardScript = (GameBoard) gameBoard.GetComponent(typeof(GameBoard));
        timer = (Timer) GameObject.Find("Timer").GetComponent("Timer");
    }
    /// <summary>
    /// The destroy happens at once. The unused-asset unload is then awaited before a forced garbage
    /// collection.
    /// </summary>
    public virtual System.Collections.IEnumerator DestroyGameBoard() {
        {
            DestroyImmediate(gameBoard);
            yield return Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
    /// <summary>
    /// Runs before Start. It fills the static handles other scripts use and keeps the loading
    /// screen at local z -9 under the main camera so it follows the view. It also creates the first
    /// board.
    /// </summary>
    public virtual void Awake() {
        _GlobalClickSound = GlobalClickSound;
        loader = GameObject.Find("LoadingScreen(Clone)");
        if (loader) {
            loader.transform.parent = Camera.main.gameObject.transform;
            loader.transform.localPosition = new Vector3(0, 0, -9);
        }
        InitGameBoard();
        FinalLevel = 50;
        // Provisional value; Start recomputes it after the tablet preference may have changed
        // Globals.isTablet.
        if (Globals.isTablet) FinalLevel = 100;
        _audioContext = audio;
        _DemoGame = Globals.isDemo;
    }
    /// <summary>
    /// A coroutine Start. It blacks the screen, applies prefs, plays the intro on background 24,
    /// and waits until the intro object is destroyed. It then loads the menu background 20 and
    /// reads the saved progress.
    /// </summary>
    public virtual System.Collections.IEnumerator Start() {
        {
            MainGame.ForceOut();
            Application.targetFrameRate = FPS;
            HideContinue();
            // These prefs can only switch flags on; a stored 0 leaves the static at its default
            // false. TimedMode is the reverse: it defaults to true and only a stored 0 turns it
            // off.
            if (PlayerPrefs.GetInt("MusicEnabled", 1) == 1) MainGame.MusicEnabled = true;
            if (PlayerPrefs.GetInt("TimedMode", 1) == 0) MainGame.TimedMode = false;
            MusicScript.MusicEnabled = MusicEnabled;
            if (PlayerPrefs.GetInt("SFXEnabled", 1) == 1) MainGame.SFXEnabled = true;
            if (PlayerPrefs.GetInt("TipsEnabled", 1) == 1) MainGame.TipsEnabled = true;
            if (PlayerPrefs.GetInt("TabletEnabled", 0) == 1) MainGame.TabletEnabled = true;
            // When this Globals flag is set, the tablet level set follows the player's
            // TabletEnabled preference.
            if (Globals.NookForceSmallLevelset) Globals.isTablet = MainGame.TabletEnabled;
            if (Globals.isTablet) FinalLevel = 100; else FinalLevel = 50;
            // Loads the menu track without starting it; MusicScript.Play starts it once the intro
            // background is loaded.
            PrepareTrack(0);
            yield return new WaitForSeconds(Globals.FadeOutTime);
            yield return StartCoroutine_Auto(SetBackground(24));
            MusicScript.Play();
            GameObject go = GameObject.Find("StartIntro");
            cameraScript.setTarget(-5);
            go.transform.position = new Vector3(-4.5f, 0.55f, 3);
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(Globals.FadeOutTime);
            Destroy(MainGame.loader);
            MainGame.FadeIn();
            yield return new WaitForSeconds(0.25f);
            while (go != null) yield return new WaitForSeconds(0.1f);
            yield return StartCoroutine_Auto(SetBackground(20));
            LoadingObject.SetActiveRecursively(false);
            LoadingObject.transform.rotation = Quaternion.identity;
            MaxLevel = PlayerPrefs.GetInt("LevelReached", 1);
            if (MaxLevel < 1) MaxLevel = 1;
            if (LevelSelectGO != null) clearLevelSelect();
            NextLevel = PlayerPrefs.GetInt("SelectedLevel", 1);
            yield return new WaitForSeconds(Globals.FadeOutTime);
            MainGame.FadeIn();
        }
    }
    /// <summary>
    /// Starts a fresh CheckPurchaseFlags each physics step, so purchase results written to
    /// PlayerPrefs are noticed within one fixed timestep.
    /// </summary>
    public virtual void FixedUpdate() {
        StartCoroutine_Auto(CheckPurchaseFlags());
    }
    /// <summary>
    /// Turns the PlayerPrefs purchase flags into a dialog placed 30 units in front of the camera.
    /// Each flag is reset to 0 as it is handled, so its dialog shows once. If both flags are set,
    /// ErrorObject ends up holding the success dialog.
    /// </summary>
    public virtual System.Collections.IEnumerator CheckPurchaseFlags() {
        {
            int PE = PlayerPrefs.GetInt("PurchaseError", 0);
            int PC = PlayerPrefs.GetInt("PurchaseComplete", 0);
            GameObject go;
            if (PE == 1) {
                go = (GameObject) Instantiate(PayFail, new Vector3(0, 0, 0), Quaternion.identity);
                go.transform.position = Camera.main.transform.position + new Vector3(0, 0, 30);
                PlayerPrefs.SetInt("PurchaseError", 0);
                ErrorObject = go;
            }
            if (PC == 1) {
                go = (GameObject) Instantiate(PaySuccess, new Vector3(0, 0, 0), Quaternion.identity);
                go.transform.position = Camera.main.transform.position + new Vector3(0, 0, 30);
                PlayerPrefs.SetInt("PurchaseComplete", 0);
                ErrorObject = go;
            }
            if (ErrorObject) {
                while (ErrorObject) yield return new WaitForSeconds(0.25f);
                // Only the instance that read PurchaseComplete as 1 can reach FadeToMenu.
                // Instances started later read the cleared flag, so a successful purchase on
                // upsell background 25 or 26 returns to the menu once.
                if (BackgroundID == 25 || BackgroundID == 26) if (PC == 1) StartCoroutine_Auto(FadeToMenu());
            }
        }
    }
    /// <summary>
    /// Lets other scripts yield until the purchase dialog is gone.
    /// </summary>
    public static System.Collections.IEnumerator WaitForDialogClose() {
        while (ErrorObject) yield return new WaitForSeconds(0.25f);
    }
    public virtual void Update() {
        if (!inInstructions) {
            if (firstFrame) firstFrame = false;
            // The Menu key is not gated by isInDialog here; OnMenuHit applies that gate itself.
            if (Input.GetKeyDown("escape") && (!isInDialog()) || Input.GetKeyDown(KeyCode.Menu)) if (!inInstructions) OnMenuHit();
            // The board is advanced from here instead of its own Update, so inInstructions and
            // board existence gate it.
            if (gameBoard) gameBoardScript.GameUpdate();
        }
    }
    public virtual void ExitLevelSelectPlay() {
        StartCoroutine_Auto(StartGameFrom(NextLevel));
    }
    /// <summary>
    /// Removes the level-select instance under a fade and rebuilds the menu through restartMenu.
    /// </summary>
    public virtual System.Collections.IEnumerator ExitLevelSelect() {
        {
            MainGame.FadeOut();
            yield return new WaitForSeconds(0.3f);
            if (LevelSelectGO) Destroy(LevelSelectGO);
            LevelSelectGO = null;
            StartCoroutine_Auto(restartMenu());
            yield return new WaitForSeconds(0.3f);
            MainGame.FadeIn();
        }
    }
    /// <summary>
    /// Ignored during instructions, dialogs, a cleared level or a pause. Before a game starts it
    /// leaves level select if it is open, and otherwise calls Quit, which exits the application.
    /// During play it pauses.
    /// </summary>
    public virtual void OnMenuHit() {
        if (!inInstructions && (!isInDialog()) && (!GameBoard.levelcleared) && (!GameBoard.gamePaused)) {
            // The else binds to the inner LevelSelectGO test.
            if (!GameBoard.gameStarted) if (LevelSelectGO != null) StartCoroutine_Auto(ExitLevelSelect()); else StartCoroutine_Auto(Quit());
            if (!GameBoard.gamePaused && GameBoard.gameStarted) PauseGame();
        }
    }
    /// <summary>
    /// Builds the level-complete panel. EnterDialog keeps the menu key inactive until the panel has
    /// slid in.
    /// </summary>
    public virtual System.Collections.IEnumerator LevelCompleted(int level, int score, int matches) {
        {
            MainGame.EnterDialog();
            string timeString = Timer.TimeString(GameBoard.GameTime);
            string TimeLeft = Timer.TimeString(timer.GetTimeLeft());
            MainGame.completedLevel = level;
            PlayTrack(14);
            // The snow effect is created once and reused until BackToLevelSelect destroys it.
            if (snowParticles == null) snowParticles = (GameObject) Instantiate(snowParticlesPrefab, new Vector3(20, 0.5f, 20), Quaternion.identity);
            GameObject panel = (GameObject) Instantiate(LevelComplete, Camera.main.transform.position, Quaternion.identity);
            MainGame.LCObject = panel;
            Vector3 lcp = panel.transform.position;
            lcp.z = 15;
            panel.transform.position = lcp;
            Vector3 lcpp = panel.transform.position;
            lcpp.y = 0;
            panel.transform.position = lcpp;
            LevelCompleteManager LCM = (LevelCompleteManager) panel.GetComponent(typeof(LevelCompleteManager));
            string Bonustxt = string.Empty;
            // The cast applies to GetTimeLeft before the multiplication. Example: 12.7 seconds
            // left gives 12 * 10 = " (+120)". No bonus text is shown at zero or below.
            if (!(timer.GetTimeLeft() <= 0)) Bonustxt = " (+" + (int) timer.GetTimeLeft() * 10 + ")";
            LCM.SetData("Level " + level + " Completed", timeString, TimeLeft + Bonustxt, score.ToString(), matches.ToString(), GameBoard.match4count.ToString(), GameBoard.match5count.ToString());
            yield return new WaitForSeconds(0.3f);
            LCM.SlideIn();
            MainGame.ExitDialog();
            yield return new WaitForSeconds(Globals.FadeOutTime);
        }
    }
    /// <summary>
    /// Because GameCompleted set inGameCompleteScreen, ViewCredits ends by restarting the menu
    /// instead of restoring the previous background.
    /// </summary>
    public virtual System.Collections.IEnumerator GameCompleteClosed() {
        {
            yield return StartCoroutine_Auto(ViewCredits());
        }
    }
    /// <summary>
    /// Moves the camera out of the play area through LeaveGameArea, then fades in to background 21
    /// and the credits track. The HoHoHo clip plays after the fade.
    /// </summary>
    public virtual System.Collections.IEnumerator GameCompleted() {
        {
            inGameCompleteScreen = true;
            MainGame.FadeOut();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            yield return StartCoroutine_Auto(SetBackground(21));
            MainGame.LeaveGameArea();
            PlayTrack(13);
            MainGame.FadeIn();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            audio.PlayOneShot(HoHoHo);
        }
    }
    /// <summary>
    /// Example with 4 unlocked and FinalLevel 50: finishing level 4 shows the upsell, 50 starts
    /// game completion, and any other level returns to level select. When the unlocked count equals
    /// FinalLevel, the != FinalLevel test lets game completion win. Clearing levelcleared reenables
    /// OnMenuHit.
    /// </summary>
    public virtual System.Collections.IEnumerator LevelCompleteClosed() {
        {
            MusicScript.FadeMusicOut();
            yield return new WaitForSeconds(0.7f);
            if (MainGame.completedLevel == GetUnlockedLevels() && MainGame.completedLevel != FinalLevel) StartCoroutine_Auto(ShowUpsell()); else if (MainGame.completedLevel == FinalLevel) {
                StartCoroutine_Auto(GameCompleted());
                MainGame.completedLevel = 1;
            } else StartCoroutine_Auto(BackToLevelSelect());
            GameBoard.levelcleared = false;
        }
    }
    public static void EnterDialog() {
        MainGame.inDialog++;
    }
    /// <summary>
    /// Clamped at zero, so an extra ExitDialog cannot leave the counter negative.
    /// </summary>
    public static void ExitDialog() {
        MainGame.inDialog--;
        if (MainGame.inDialog < 0) MainGame.inDialog = 0;
    }
    public static bool isInDialog() {
        return inDialog >= 1;
    }
    /// <summary>
    /// Saves the current track and background so they can be restored. If the credits track is
    /// already playing, the music keeps going. The coroutine finds the CreditsScreen object on
    /// background 22 and waits until it is destroyed.
    /// </summary>
    public virtual System.Collections.IEnumerator ViewCredits() {
        {
            MainGame.EnterDialog();
            int musicid = playingtrack;
            if (GameBoard.gameStarted) PauseMenu.BroadcastMessage("SlideOut");
            if (MainGame.playingtrack != 13) MusicScript.FadeMusicOut();
            MainGame.FadeOut();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            PlayTrack(13);
            int bkgid = BackgroundID;
            yield return StartCoroutine_Auto(SetBackground(22));
            // Polls by name each 0.1 seconds because the screen only appears after the additive
            // background scene has loaded.
            while (MainGame.credits == null) {
                MainGame.credits = GameObject.Find("CreditsScreen");
                yield return new WaitForSeconds(0.1f);
            }
            MainGame.FadeIn();
            while (MainGame.credits != null) yield return new WaitForSeconds(0.1f);
            MusicScript.FadeMusicOut();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            if (!inGameCompleteScreen) {
                yield return StartCoroutine_Auto(SetBackground(bkgid));
                PlayTrack(musicid);
            } else StartCoroutine_Auto(restartMenu());
            inGameCompleteScreen = false;
            MainGame.FadeIn();
            MainGame.ExitDialog();
        }
    }
    /// <summary>
    /// Works like ViewCredits on background 23 with OptionsScreen. The screen is placed at z 2.4,
    /// then at 4.2 on each later poll, and afterwards the pause menu or the menu is brought back.
    /// </summary>
    public virtual System.Collections.IEnumerator ViewOptions() {
        {
            MainGame.EnterDialog();
            if (GameBoard.gameStarted) PauseMenu.BroadcastMessage("SlideOut");
            MainGame.FadeOut();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            int obkgid = BackgroundID;
            yield return StartCoroutine_Auto(SetBackground(23));
            while (MainGame.options == null) {
                MainGame.options = GameObject.Find("OptionsScreen");
                yield return new WaitForSeconds(0.1f);
            }
            Vector3 pos = MainGame.options.transform.position;
            pos.z = 2.4f;
            MainGame.options.transform.position = pos;
            pos = MainGame.options.transform.position;
            pos.y = 0.5f;
            MainGame.options.transform.position = pos;
            MainGame.FadeIn();
            // Re-finds OptionsScreen on each pass, and keeps looping while BackgroundID is 22, the
            // credits background, even when no options screen exists.
            while ((MainGame.options != null) || BackgroundID == 22) {
                yield return new WaitForSeconds(Globals.FadeOutTime);
                MainGame.options = GameObject.Find("OptionsScreen");
                if (MainGame.options) {
                    pos = MainGame.options.transform.position;
                    pos.z = 4.2f;
                    MainGame.options.transform.position = pos;
                    pos = MainGame.options.transform.position;
                    pos.y = 0.5f;
                    MainGame.options.transform.position = pos;
                }
            }
            yield return new WaitForSeconds(Globals.FadeOutTime);
            yield return StartCoroutine_Auto(SetBackground(obkgid));
            if (GameBoard.gameStarted) {
                MainGame.Dim();
                PauseMenu.BroadcastMessage("SlideIn");
            } else MainGame.FadeIn();
            MainGame.ExitDialog();
        }
    }
    public virtual void CreditsClosed() {
    }
    public virtual void OptionsClosed() {
    }
    /// <summary>
    /// After the fade, a running game gets a dimmed view with the pause menu; the menu fades back
    /// in.
    /// </summary>
    public virtual System.Collections.IEnumerator _OptionsClosed() {
        {
            MainGame.FadeOut();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            if (GameBoard.gameStarted) MainGame.Dim(); else MainGame.FadeIn();
            if (GameBoard.gameStarted) PauseMenu.BroadcastMessage("SlideIn");
        }
    }
    /// <summary>
    /// These camera effects are sent by message name to the main camera. With default SendMessage
    /// options, a missing receiver logs an error.
    /// </summary>
    public static void ForceOut() {
        Camera.main.SendMessage("ForceOut");
    }
    public static void FadeOut() {
        Camera.main.SendMessage("FadeOut");
    }
    public static void Dim() {
        Camera.main.SendMessage("Dim");
    }
    public static void Bright() {
        Camera.main.SendMessage("Bright");
    }
    public static void FadeIn() {
        Camera.main.SendMessage("FadeIn");
    }
    public virtual void PrepareTrack(int id) {
        PlayTrack(id, false);
    }
    public virtual void PlayTrack(int id) {
        PlayTrack(id, true);
    }
    /// <summary>
    /// Hides the loading object, fades music and screen, and after one second shows the upsell.
    /// </summary>
    public virtual System.Collections.IEnumerator EndDemo() {
        {
            LoadingObject.SetActiveRecursively(false);
            MusicScript.FadeMusicOut();
            MainGame.FadeOut();
            yield return new WaitForSeconds(1);
            StartCoroutine_Auto(ShowUpsell());
        }
    }
    /// <summary>
    /// A new id loads musicTrackScene[id] and records it; the same id only resumes playback. With
    /// music disabled, it stops playback and loads without starting. Example: PlayTrack(0) twice
    /// loads on the first call and only calls MusicScript.Play on the second.
    /// </summary>
    public virtual void PlayTrack(int id, bool startPlaying) {
        if (!MainGame.MusicEnabled) MusicScript.Stop();
        if (!MainGame.MusicEnabled) startPlaying = false;
        if (id != playingtrack) {
            MusicScript.Load(musicTrackScene[id], startPlaying);
            playingtrack = id;
            if (startPlaying) MainGame.playingtrack = id;
        } else if (startPlaying) MusicScript.Play();
    }
    public virtual void ToggleTimed(bool i) {
        MainGame.TimedMode = i;
    }
    /// <summary>
    /// Changes the level-set size at runtime. InitGameBoard reads Globals.isTablet only when it
    /// next runs.
    /// </summary>
    public virtual void ToggleTablet(bool i) {
        Globals.isTablet = i;
        if (Globals.isTablet) FinalLevel = 100; else FinalLevel = 50;
    }
    public virtual void ToggleTips(bool i) {
        MainGame.TipsEnabled = i;
    }
    /// <summary>
    /// Reissuing the current track either stops it or resumes it, following the new setting.
    /// </summary>
    public virtual void ToggleMusic(bool i) {
        MainGame.MusicEnabled = i;
        MusicScript.MusicEnabled = MusicEnabled;
        PlayTrack(playingtrack);
    }
    public virtual void ToggleSFX(bool i) {
        MainGame.SFXEnabled = i;
    }
    /// <summary>
    /// Cycles tracks 1 to 5 by level: level 1 gives 1, level 5 gives 5, level 6 gives 1 and level
    /// 12 gives 2. The track is only loaded; LoadedLevel starts it.
    /// </summary>
    public virtual void SetMusic(int level) {
        int track = (level - 1) % 5 + 1;
        PlayTrack(track, false);
    }
    /// <summary>
    /// The same as restartMenu but with its own fade. Assigning 0 clears any dialog counts left
    /// from the screens it closes.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeToMenu() {
        {
            MainGame.FadeOut();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            MainGame.alreadystarted = false;
            EnableMenuSparkles();
            gameBoardScript.EndGame();
            cameraScript.setTarget(-5);
            yield return StartCoroutine_Auto(SetBackground(20));
            PlayTrack(0, true);
            MainGame.FadeIn();
            MainGame.inDialog = 0;
        }
    }
    /// <summary>
    /// Has no fade of its own, so callers fade around it.
    /// </summary>
    public virtual System.Collections.IEnumerator restartMenu() {
        {
            MainGame.alreadystarted = false;
            EnableMenuSparkles();
            gameBoardScript.EndGame();
            cameraScript.setTarget(-5);
            yield return StartCoroutine_Auto(SetBackground(20));
            PlayTrack(0, true);
            MainGame.inDialog = 0;
        }
    }
    /// <summary>
    /// Pairs with ResumeGame through EnterDialog and ExitDialog. inPauseMenu records that the pause
    /// menu is showing.
    /// </summary>
    public virtual void PauseGame() {
        MainGame.EnterDialog();
        MainGame.Dim();
        gameBoard.SendMessage("onPause");
        PauseMenu.BroadcastMessage("SlideIn");
        MainGame.inPauseMenu = true;
    }
    public virtual void ResumeGame() {
        MainGame.inPauseMenu = false;
        PauseMenu.BroadcastMessage("SlideOut");
        MainGame.Bright();
        MainGame.ExitDialog();
        gameBoard.SendMessage("onContinue");
    }
    /// <summary>
    /// Opens level select on background 19 with the camera target at -10, and replaces the board
    /// with a fresh one.
    /// </summary>
    public virtual System.Collections.IEnumerator ContinueGame() {
        {
            MainGame.FadeOut();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            yield return StartCoroutine_Auto(SetBackground(19));
            yield return new WaitForSeconds(0.2f);
            cameraScript.setTarget(-10);
            if (LevelSelectGO != null) clearLevelSelect();
            if (MainGame.LCObject) Destroy(MainGame.LCObject);
            LevelSelectGO = (GameObject) Instantiate(LevelSelect, new Vector3(-9.5f, 0.5f, 15), Quaternion.identity);
            // With -100, more than a hundred EnterDialog calls are needed before isInDialog
            // reports true.
            MainGame.inDialog = -100;
            // StartCoroutine runs up to the first yield at once, so the old board is destroyed
            // before InitGameBoard overwrites gameBoard.
            StartCoroutine_Auto(DestroyGameBoard());
            InitGameBoard();
            MainGame.FadeIn();
        }
    }
    public virtual void clearLevelSelect() {
        if (LevelSelectGO != null) {
            Destroy(LevelSelectGO);
            MainGame.alreadystarted = false;
            LevelSelectGO = null;
        }
    }
    /// <summary>
    /// Setting inInstructions freezes Update until the help object is destroyed. The pause menu is
    /// hidden meanwhile and slides back afterwards.
    /// </summary>
    public virtual System.Collections.IEnumerator ViewInstructions() {
        {
            PauseMenu.BroadcastMessage("SlideOut");
            MainGame.inInstructions = true;
            GameObject help = (GameObject) Instantiate(HelpObject, Camera.main.transform.position + new Vector3(0, 0, 1), Quaternion.identity);
            while (help != null) yield return new WaitForSeconds(0.3f);
            MainGame.inInstructions = false;
            PauseMenu.BroadcastMessage("SlideIn");
        }
    }
    /// <summary>
    /// The "MagicHintTold" flag is reset only when level 1 is started after a different level.
    /// </summary>
    public virtual System.Collections.IEnumerator StartGameFrom(int i) {
        {
            MainGame.alreadystarted = true;
            if (i == 1 && lastLevel != 1) PlayerPrefs.SetInt("MagicHintTold", 0);
            DisableMenuSparkles();
            MainGame.FadeOut();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            LoadingObject.SetActiveRecursively(true);
            clearLevelSelect();
            if (lastLevel != i) MusicScript.FadeMusicOut();
            lastLevel = i;
            // SetBackground is started but not awaited, so StartGame can run while the background
            // scene is still loading.
            StartCoroutine_Auto(SetBackground(GetBackgroundId(i)));
            SetMusic(i);
            yield return new WaitForSeconds(Globals.FadeOutTime);
            gameBoardScript.StartGame(i);
        }
    }
    public virtual void HelpClosed() {
        gameBoardScript.onContinue();
    }
    /// <summary>
    /// Resumes the board, hides the pause menu, clears the level and replays lastLevel.
    /// </summary>
    public virtual void Restart() {
        gameBoard.SendMessage("onContinue");
        MainGame.Bright();
        PauseMenu.BroadcastMessage("SlideOut");
        MainGame.inPauseMenu = false;
        gameBoardScript.clearLevel();
        StartCoroutine_Auto(StartGameFrom(lastLevel));
    }
    public virtual void StartGame() {
        StartCoroutine_Auto(ContinueGame());
    }
    /// <summary>
    /// Only one camera x is stored, so each LeaveGameArea must be followed by JoinGameArea before
    /// the next leave.
    /// </summary>
    public static void LeaveGameArea() {
        MainGame.camPosX = Camera.main.transform.position.x;
        Vector3 pos = Camera.main.transform.position;
        pos.x = 20;
        Camera.main.transform.position = pos;
    }
    public static void JoinGameArea() {
        Vector3 pos = Camera.main.transform.position;
        pos.x = MainGame.camPosX;
        Camera.main.transform.position = pos;
    }
    /// <summary>
    /// Example: with MaxLevel 7, reaching level 5 saves SelectedLevel 5 and leaves LevelReached at
    /// 7.
    /// </summary>
    public virtual void ReachedLevel(int i) {
        if (i > MaxLevel) {
            MaxLevel = i;
            PlayerPrefs.SetInt("LevelReached", MaxLevel);
            Debug.Log("Saved highest level of " + MaxLevel);
        }
        PlayerPrefs.SetInt("SelectedLevel", i);
        MainGame.NextLevel = i;
    }
    /// <summary>
    /// Hides the loading object and starts the track SetMusic loaded. It fades in after FadeOutTime
    /// and then records the level as reached.
    /// </summary>
    public virtual System.Collections.IEnumerator LoadedLevel(int i) {
        {
            LoadingObject.SetActiveRecursively(false);
            cameraScript.setTarget(0);
            MusicScript.Play();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            MainGame.FadeIn();
            ReachedLevel(i);
        }
    }
    /// <summary>
    /// Starts restartMenu and ContinueGame without waiting, so both run concurrently, after
    /// removing the snow effect.
    /// </summary>
    public virtual System.Collections.IEnumerator BackToLevelSelect() {
        {
            MainGame.FadeOut();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            if (snowParticles) Destroy(snowParticles);
            StartCoroutine_Auto(restartMenu());
            StartCoroutine_Auto(ContinueGame());
            MainGame.inDialog = -100;
        }
    }
    /// <summary>
    /// Before a game starts, it returns from level select to the menu, or otherwise fades the music
    /// and calls Application.Quit. During a game it fades the music and restarts the menu. In every
    /// case it then fades in and plays the menu track.
    /// </summary>
    public virtual System.Collections.IEnumerator Quit() {
        {
            PauseMenu.BroadcastMessage("SlideOut");
            MainGame.inPauseMenu = false;
            MainGame.FadeOut();
            yield return new WaitForSeconds(Globals.FadeOutTime);
            // The first else belongs to the LevelSelectGO test and the second to the gameStarted
            // test.
            if (!GameBoard.gameStarted) if (LevelSelectGO != null) {
                MainGame.FadeOut();
                StartCoroutine_Auto(restartMenu());
                yield return new WaitForSeconds(Globals.FadeOutTime);
                MainGame.FadeIn();
            } else {
                MusicScript.FadeMusicOut();
                Application.Quit();
            } else {
                MusicScript.FadeMusicOut();
                yield return new WaitForSeconds(Globals.FadeOutTime);
                StartCoroutine_Auto(restartMenu());
                yield return new WaitForSeconds(Globals.FadeOutTime);
                MainGame.FadeIn();
            }
            yield return new WaitForSeconds(Globals.FadeOutTime);
            MainGame.FadeIn();
            PlayTrack(0);
        }
    }
    /// <summary>
    /// Replaces the "BKG" object with the root of the scene "Background" plus the id, for example
    /// "Background20", loaded additively. Calls within 0.4 seconds of the last accepted one change
    /// nothing, not even BackgroundID.
    /// </summary>
    public virtual System.Collections.IEnumerator SetBackground(int i) {
        {
            if (Time.time - lastBackgroundChange > 0.4f) {
                lastBackgroundChange = Time.time;
                MainGame.BackgroundID = i;
                GameObject go = GameObject.Find("BKG");
                if (go) DestroyImmediate(go);
                yield return new WaitForSeconds(0.1f);
                yield return Resources.UnloadUnusedAssets();
                System.GC.Collect();
                // The additive load finishes on a later frame, so the loop below polls every 0.1
                // seconds for the new BKG.
                Application.LoadLevelAdditive("Background" + i);
                GameObject newgo = GameObject.Find("BKG");
                while (newgo == null) {
                    yield return new WaitForSeconds(0.1f);
                    newgo = GameObject.Find("BKG");
                }
                Background = newgo;
                newgo.transform.position = Camera.main.transform.position;
                Vector3 pos = newgo.transform.position;
                // Level backgrounds sit at z 29; the upsell backgrounds 25 and 26 are brought
                // forward to z 11.
                pos.z = 29;
                newgo.transform.position = pos;
                if (BackgroundID == 26 || BackgroundID == 25) {
                    pos = newgo.transform.position;
                    pos.z = 11;
                    newgo.transform.position = pos;
                }
                if (BackgroundID == 20) {
                    // Rescales by aspect / 1.706. Example: at aspect 1.5 the scale is multiplied
                    // by about 0.879.
                    newgo.transform.localScale = newgo.transform.localScale / 1.706f;
                    newgo.transform.localScale = newgo.transform.localScale * Globals.aspect;
                }
                pos = newgo.transform.position;
                pos.y = 0.5f;
                newgo.transform.position = pos;
                // All other backgrounds get a 4:3 scale. Aspect is folded to at least 1, and above
                // 1.33 the scale is multiplied by aspect / 1.3333. Example: at 1.5 the x and y
                // scale become 1.5 and 1.125.
                if (BackgroundID != 26 && BackgroundID != 20 && BackgroundID != 23) {
                    Vector3 scale = newgo.transform.localScale;
                    scale.y = 1;
                    newgo.transform.localScale = scale;
                    scale = newgo.transform.localScale;
                    scale.x = 1.3333334f;
                    newgo.transform.localScale = scale;
                    float aspect = Globals.aspect;
                    if (!(aspect >= 1)) aspect = 1 / aspect;
                    if (!(aspect <= 1.33f)) {
                        newgo.transform.localScale = newgo.transform.localScale / 1.3333334f;
                        newgo.transform.localScale = newgo.transform.localScale * aspect;
                    }
                    newgo.transform.parent = Camera.main.transform;
                    pos = newgo.transform.position;
                    // Uses the unfolded Globals.aspect. Example: at 1.5 this subtracts about
                    // -0.042, so y rises to about 0.542.
                    pos.y -= (1.33333f - Globals.aspect) / 4;
                    newgo.transform.position = pos;
                    // Ids below 20 are the level and level-select backgrounds; above aspect 1.59,
                    // such as 16:9, they drop a further 0.082.
                    if ((!(aspect <= 1.59f)) && i < 20) {
                        pos = newgo.transform.position;
                        pos.y -= 0.082f;
                        newgo.transform.position = pos;
                    }
                } else newgo.transform.parent = Camera.main.transform;
                BackgroundObject = newgo;
            }
        }
    }
    /// <summary>
    /// Off tablet the level is doubled, so the 50-level set spans the same ids as the 100-level
    /// set. Example: phone level 5 counts as 10 and gives id 3, tablet level 5 gives id 2, and
    /// phone level 50 counts as 100 and gives 11. Levels below 1 give 0.
    /// </summary>
    public static int GetBackgroundId(int level) {
        if (!Globals.isTablet) level *= 2;
        int id = 0;
        if (level >= 1) id = 1;
        if (level >= 4) id = 2;
        if (level >= 9) id = 3;
        if (level >= 17) id = 4;
        if (level >= 27) id = 5;
        if (level >= 37) id = 6;
        if (level >= 47) id = 7;
        if (level >= 59) id = 8;
        if (level >= 72) id = 9;
        if (level >= 86) id = 10;
        if (level >= 100) id = 11;
        return id;
    }
    public virtual void Main() {
    }
}
