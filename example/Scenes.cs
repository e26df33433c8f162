// The host's part of the game, which a Unity project keeps in its scene files: builds in code the
// first scene, the prefabs and the levels that the scripts load, with the names, wiring and
// inspector values that the scripts find, send to and read. Blank textures and clips stand for the
// art and the sound.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Reset must come first, since it clears the registered levels and the scene. Levels() then
	/// registers after it and before Load, so a LoadLevelAdditive made from an Awake already finds
	/// its level.
	/// </summary>
	public static void Start (bool ipad, bool demo, bool kongregate, bool nook, bool nookSmall, string prefs)
	{
		Player.Reset(prefs);
		Player.resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		// iPad gives 1024x768 (aspect 1.33), otherwise 960x640 (aspect 1.5). Camera.aspect and the
		// HUD offset in Board both follow from this, so it is set before the first scene is built.
		Screen.width = ipad ? 1024 : 960;
		Screen.height = ipad ? 768 : 640;
		iPhoneSettings.generation = ipad ? iPhoneGeneration.iPad2Gen : iPhoneGeneration.iPhone4;
		Levels();
		// Inside Load, AddComponent wakes nothing. Once the builder returns, every object it made
		// gets Awake in creation order, so the scripts find all the wiring below already set.
		Player.Load(() => FirstScene(demo, kongregate, nook, nookSmall));
	}

	static void FirstScene (bool demo, bool kongregate, bool nook, bool nookSmall)
	{
		// Player.Click maps touches through Camera.main, the first live object with a Camera.
		// CameraMove's Awake takes this x, 0.5, as the origin for setTarget.
		GameObject camera = Obj("Main Camera", null, 0.5f, 0.5f);
		camera.AddComponent<Camera>();
		CameraMove move = camera.AddComponent<CameraMove>();
		// As a child of the camera, the overlay follows the camera's moves. CameraFade tints this
		// sprite's material, and ZorderMaterialManager is given the same material below.
		GameObject overlay = Sprite("Fade", camera, 0, 0);
		camera.AddComponent<CameraFade>().overlay = overlay;
		GameObject loading = Obj("Loading", camera, 0, -0.4f);
		loading.AddComponent<TextMesh>().text = "Loading...";
		// Instantiate during Load puts off the copy's Awake to the end of the build. The copy is a
		// live scene object named LoadingScreen(Clone); the template stays out of the scene.
		UnityEngine.Object.Instantiate(Player.Prefab(() => Sprite("LoadingScreen", null, 0, 0)));

		Globals globals = new GameObject("Globals").AddComponent<Globals>();
		globals.UseResourceFileConfig = true;
		globals.DemoBuild = demo;
		globals.Kongregate = kongregate;
		globals._NookBuild = nook;
		globals._NookForceSmallLevelset = nookSmall;
		ZorderMaterialManager zorder = globals.gameObject.AddComponent<ZorderMaterialManager>();
		// MaterialList and MaterialZorder pair up by index: slot 0 holds the fade overlay's
		// material, with order 100.
		zorder.MaterialList[0] = overlay.renderer.material;
		zorder.MaterialZorder[0] = 100;

		XmasIntro intro = Obj("StartIntro", null, 0.5f, 0.55f).AddComponent<XmasIntro>();
		// Ten slides, Intro1 to Intro10, at 1024x768, and nine frame times of one second each.
		intro.textures = Enumerable.Range(1, 10).Select(i => Tex("Intro" + i, 1024, 768)).ToArray();
		intro.frametimes = Enumerable.Repeat(1.0f, 9).ToArray();
		intro.FadeObject = Sprite("Slides", intro.gameObject, 0, 0);
		intro.FadeObject.renderer.materials = new[] { new Material(), new Material() };

		GameObject pause = Obj("PauseMenu", null, 0.5f, 0.5f);
		pause.AddComponent<SlideInOut>().damp = 5;
		// The MainGame object is made before the pause buttons because Button stores its target at
		// once; the MainGame script itself is added later.
		GameObject game = new GameObject("MainGame");
		string[] items = { "Resume", "ResumeGame", "Restart", "Restart", "Help", "ViewInstructions", "Pause Options", "ViewOptions", "Pause Quit", "Quit" };
		// The array holds label and message pairs. For i = 0, 2, 4, 6, 8 the buttons sit at y 0.2,
		// 0.1, 0, -0.1 and -0.2, and each sends its message to MainGame.
		for (int i = 0; i < items.Length; i += 2) Button(items[i], pause, 0, 0.2f - i * 0.05f, game, items[i + 1]);

		MainGame main = game.AddComponent<MainGame>();
		game.AddComponent<AudioSource>();
		// These names match the fifteen track scenes that Levels registers, Music0 to Music14.
		main.musicTrackScene = Enumerable.Range(0, 15).Select(i => "Music" + i).ToArray();
		main.cameraScript = move;
		main.CameraObject = camera;
		main.PauseMenu = pause;
		main.LoadingObject = loading;
		main.GlobalClickSound = Clip("Click");
		main.HoHoHo = Clip("HoHoHo");
		main.tick = Clip("Tick");
		main.SDGameBoardPrefab = Board(game, false);
		main.HDGameBoardPrefab = Board(game, true);
		main.LevelComplete = LevelComplete(game);
		main.LevelSelect = LevelSelect(game);
		main.HelpObject = Player.Prefab(() => Dialog("HelpObject", "Swap two neighbouring icons to line up three or more.", null));
		main.PaySuccess = Player.Prefab(() => Dialog("PaySuccess", "Thank you! The levels are unlocked.", null));
		main.PayFail = Player.Prefab(() => Dialog("PayFail", "The purchase did not go through.", null));
		main.snowParticlesPrefab = Player.Prefab(() => new GameObject("Snow"));
	}

	static GameObject Board (GameObject game, bool hd)
	{
		// Everything built in here is a template. Instantiate copies the GameBoard and its
		// children and repoints the fields that refer to them. The icons, glow, score fader and
		// hint have no parent, so a copied board still refers to those templates. The game object,
		// being in the scene, stays the live MainGame.
		return Player.Prefab(() => {
			GameObject go = new GameObject("GameBoard");
			GameBoard board = go.AddComponent<GameBoard>();
			board.columns = board.rows = hd ? 8 : 7;
			board.icons = new[] { "Bell", "Star", "Tree", "Gift", "Candy", "Sock" }.Select(kind => Sprite(kind, null, 0, 0, 64, 64)).ToArray();
			board.glow = Sprite("Glow", null, 0, 0, 64, 64);
			board.glow.AddComponent<GlowTile3D>();
			GlowRotate rotate = board.glow.AddComponent<GlowRotate>();
			rotate.rotation = new Vector3(0, 0, 90);
			rotate.isParent = true;
			board.scoreFader = new GameObject("ScoreFader");
			board.scoreFader.AddComponent<exSpriteFont>();
			board.scoreFader.AddComponent<ScoreFader>();
			board.hint = Dialog("Hint", "Tip: a line of four or five counts extra.", null);
			// The hint's OK button already sends OnOKClicked to the hint. This second TouchButton
			// also sends HelpClosed to MainGame, and one touch reaches both, since
			// OnMouseUpAsButton goes to every script on the object.
			TouchButton closed = board.hint.transform.Find("OK").gameObject.AddComponent<TouchButton>();
			closed.target = game;
			closed.FuncCall = "HelpClosed";

			Sprite("SideBar", go, 0, 0.5f).AddComponent<SideBar>().width = 0.15f;
			// This places the HUD 0.1 inside the screen's left edge. For 960x640: 0.5 - 1.5/2 +
			// 0.1 = -0.15. For 1024x768 it is about -0.067.
			GameObject hud = Obj("HUD", go, 0.5f - (float)Screen.width / Screen.height / 2 + 0.1f, 0.5f);
			if (hd) hud.AddComponent<TabletUIScaler>();
			Obj("Timer", hud, 0, 0.3f).AddComponent<exSpriteFont>().gameObject.AddComponent<Timer>();
			board.scoreObject = Obj("Score", hud, 0, 0.1f);
			board.targetObject = Obj("Target", hud, 0, -0.1f);
			foreach (GameObject number in new[] { board.scoreObject, board.targetObject }) {
				number.AddComponent<exSpriteFont>();
				number.AddComponent<ScoreNumber>();
			}
			TargetWatcher watcher = board.targetObject.AddComponent<TargetWatcher>();
			watcher.TriggerParticle = Player.Prefab(() => new GameObject("Sparkle"));
			watcher.TriggerSound = Clip("TargetReached");
			Button("Pause", hud, 0, -0.35f, game, "PauseGame");
			return go;
		});
	}

	static GameObject LevelComplete (GameObject game)
	{
		return Player.Prefab(() => {
			GameObject go = new GameObject("LevelComplete");
			go.AddComponent<LevelCompleteManager>();
			go.AddComponent<HelpRespondToOK>();
			go.AddComponent<SlideInOut>().damp = 5;
			string[] values = { "title", "time", "timeLeft", "score", "matches", "match4", "match5" };
			// These names must match what LevelCompleteManager.SetData sends to, because it looks
			// up direct children by name. y runs from 0.3 down in steps of 0.08, to -0.18.
			for (int i = 0; i < values.Length; i++) Obj(values[i], go, 0, 0.3f - i * 0.08f).AddComponent<TextMesh>().gameObject.AddComponent<ValueReceiver>();
			GameObject ok = Button("OK", go, 0, -0.35f, game, "LevelCompleteClosed");
			// Button already gave OK a TouchButton that sends LevelCompleteClosed to MainGame.
			// This one sends OnOKClicked to the panel, and because the panel is part of the copy,
			// Instantiate points it at the cloned panel.
			TouchButton close = ok.AddComponent<TouchButton>();
			close.target = go;
			close.FuncCall = "OnOKClicked";
			return go;
		});
	}

	static GameObject LevelSelect (GameObject game)
	{
		return Player.Prefab(() => {
			GameObject go = new GameObject("LevelSelect");
			for (int i = 1; i <= 100; i++) {
				// Ten levels per row. (i - 1) % 10 gives the column, with x from -0.45 to 0.45,
				// and the integer (i - 1) / 10 gives the row, with y falling from 0.35 by 0.08.
				// Level 23 lands at (-0.25, 0.19). With no target or call, a touch sends OnClicked
				// to LevelSelectButton.
				GameObject level = Button("Level " + i, go, (i - 1) % 10 * 0.1f - 0.45f, 0.35f - (i - 1) / 10 * 0.08f, null, null);
				level.AddComponent<LevelSelectButton>().level = i;
			}
			Button("Back", go, -0.5f, -0.45f, game, "OnMenuHit");
			return go;
		});
	}

	static void Levels ()
	{
		// Each builder runs inside Player.Load at the end of the frame in which LoadLevelAdditive
		// queued it. What it builds is therefore a live scene and gets Awake.
		for (int i = 1; i <= 11; i++) Player.Level("Background" + i, () => {
			GameObject bkg = Sprite("BKG", null, 0, 0, 1024, 768);
			bkg.AddComponent<Texture3D>();
			Sprite("Get ready", bkg, 0, 0.2f).AddComponent<Textgrowfade>();
		});
		Player.Level("Background19", () => Sprite("BKG", null, 0, 0, 1024, 768));
		Player.Level("Background20", Menu);
		// Find runs when the level loads, not at registration, so it finds the live MainGame of
		// the first scene.
		Player.Level("Background21", () => Button("Continue", Sprite("BKG", null, 0, 0, 1024, 768), 0, -0.3f, GameObject.Find("MainGame"), "GameCompleteClosed"));
		Player.Level("Background22", () => Dialog("CreditsScreen", "A Christmas puzzle. Thanks for playing!", Sprite("BKG", null, 0, 0, 1024, 768)));
		Player.Level("Background23", Options);
		Player.Level("Background24", () => Sprite("BKG", null, 0, 0, 1024, 768));
		Player.Level("Background25", TabletUpsell);
		Player.Level("Background26", () => {
			GameObject bkg = Sprite("BKG", null, 0, 0, 1024, 768);
			bkg.AddComponent<Upselliphone>();
			Button("Buy", bkg, 0.2f, -0.3f, bkg, "BuyiPhone");
			Button("Close", bkg, -0.2f, -0.3f, bkg, "CloseUpsell");
		});
		for (int i = 0; i < 15; i++) {
			// A fresh local on each pass gives each builder its own track; a lambda capturing i
			// would see 15 in every builder.
			string track = "Track " + i;
			Player.Level("Music" + i, () => {
				GameObject music = new GameObject("Music");
				// The AudioSource is added before MusicScript, so the track is in place when
				// MusicScript's Awake plays it.
				music.AddComponent<AudioSource>().clip = Clip(track);
				music.AddComponent<MusicScript>();
			});
		}
	}

	static void Menu ()
	{
		GameObject game = GameObject.Find("MainGame");
		GameObject bkg = Sprite("BKG", null, 0, 0, 1024, 600);
		string[] items = { "Start", "StartGame", "Options", "ViewOptions", "Credits", "ViewCredits", "More games", "ViewMoreGames", "Unlock", "ShowUpsell" };
		// Same pairing and spacing as the pause menu, at x 0.3, with each button sending to
		// MainGame.
		for (int i = 0; i < items.Length; i += 2) Button(items[i], bkg, 0.3f, 0.2f - i * 0.05f, game, items[i + 1]).AddComponent<HAlign>();
		GameObject logo = Sprite("Logo", bkg, -0.2f, 0.25f, 512, 256);
		logo.AddComponent<iPhoneAlternateTexture>().OtherTexture = Tex("LogoPhone", 512, 256);
		logo.AddComponent<iPhoneEnlarge>().Move = new Vector3(0, -0.05f, 0);
		Sprite("HD", logo, 0.2f, -0.1f).AddComponent<HDTag>();
		// With no target or call, a touch sends OnClicked to this object's own scripts.
		Button("Buy full game", bkg, 0.3f, -0.35f, null, null).AddComponent<xplatformUrlOpen>();
		Sprite("Tank", bkg, 0, -0.4f).AddComponent<tankscript>();
	}

	static void Options ()
	{
		GameObject screen = Dialog("OptionsScreen", "Options", Sprite("BKG", null, 0, 0, 1024, 768));
		Button("Credits", screen, 0.3f, -0.3f, GameObject.Find("MainGame"), "ViewCredits");
		string[] prefs = { "MusicEnabled", "ToggleMusic", "SFXEnabled", "ToggleSFX", "TipsEnabled", "ToggleTips", "TimedMode", "ToggleTimed", "TabletEnabled", "ToggleTablet" };
		for (int i = 0; i < prefs.Length; i += 2) {
			// Each toggle keeps its preference name and the MainGame method paired with it. Every
			// preference starts on except TabletEnabled.
			TogglePreferenceButton toggle = Button(prefs[i], screen, 0, 0.25f - i * 0.05f, null, null).AddComponent<TogglePreferenceButton>();
			toggle.preferenceName = prefs[i];
			toggle.MainGameFunction = prefs[i + 1];
			toggle.value = prefs[i] != "TabletEnabled";
			toggle.OnTexture = Tex("On", 64, 64);
			toggle.OffTexture = Tex("Off", 64, 64);
		}
	}

	static void TabletUpsell ()
	{
		GameObject bkg = Sprite("BKG", null, 0, 0, 1024, 768);
		Upsell upsell = bkg.AddComponent<Upsell>();
		upsell.button50 = Button("Buy 50", bkg, -0.3f, 0, bkg, "BuyA");
		upsell.button100 = Button("Buy 100", bkg, 0, 0, bkg, "BuyB");
		upsell.buttonAll = Button("Buy all", bkg, 0.3f, 0, bkg, "BuyAll");
		upsell.disableButton50 = Sprite("50 levels owned", bkg, -0.3f, 0);
		upsell.disableButton100 = Sprite("100 levels locked", bkg, 0, 0);
		upsell.disableButtonAll = Sprite("All levels owned", bkg, 0.3f, 0);
		Button("Close", bkg, 0, -0.3f, bkg, "CloseUpsell");
	}

	// A panel that its OK button closes; a level's dialogs are children of its background.
	static GameObject Dialog (string name, string text, GameObject bkg)
	{
		// With a null background the dialog is a root object, as are the prefab dialogs in
		// FirstScene.
		GameObject go = Obj(name, bkg, 0, 0);
		go.AddComponent<TextMesh>().text = text;
		go.AddComponent<HelpRespondToOK>();
		Button("OK", go, 0, -0.3f, go, "OnOKClicked");
		return go;
	}

	static GameObject Obj (string name, GameObject parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		// Local z is -0.1 under a parent and 0 at the root, so each level of nesting sits 0.1
		// lower. Setting the parent first puts the object at the parent's position, which
		// localPosition then replaces.
		go.transform.localPosition = new Vector3(x, y, parent ? -0.1f : 0);
		return go;
	}

	static GameObject Sprite (string name, GameObject parent, float x, float y, int width = 256, int height = 128)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<Renderer>().material.mainTexture = Tex(name, width, height);
		return go;
	}

	// A sprite whose touch sends call to target (to its own scripts' OnClicked when call is null).
	static GameObject Button (string name, GameObject parent, float x, float y, GameObject target, string call)
	{
		TouchButton button = Sprite(name, parent, x, y).AddComponent<TouchButton>();
		button.target = target;
		// A null call leaves FuncCall at TouchButton's default, OnClicked.
		if (call != null) button.FuncCall = call;
		return button.gameObject;
	}

	static Texture Tex (string name, int width, int height)
	{
		return new Texture { name = name, width = width, height = height };
	}

	static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}
}
