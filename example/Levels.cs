/*
 * Builds the menu and game levels in code. Register hands BuildMenu and BuildGame to Host under
 * levels 0 and 1, and each builder makes its objects with the helpers below. The helpers that
 * create objects go through Make for name, parent and local position. Objects spawned later (list
 * rows, news items, track pieces, pickups, particles, the water drop) are built unparented and
 * passed through Host.Prefab, and the managers' fields and the pool keep what it returns. UI
 * controls reach a manager object by the message names they send, and the generator's prefab
 * fields are filled by reflection from the pool's prefab names.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's part that Unity's scenes play: builds level 0 (the menu) and level 1 (the game) from
/// the game's real components, wired as the scenes wire them, with the prefabs they spawn.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Program calls this before Host.Load(0), so both builders are registered by the time the menu
	/// loads.
	/// </summary>
	public static void Register()
	{
		Host.RegisterLevel(0, BuildMenu);
		Host.RegisterLevel(1, BuildGame);
	}

	/// <summary>
	/// The parent is set before the position so that x, y and z are local to the parent. Unity
	/// keeps the world position when a parent is assigned, so setting the position first would
	/// leave the child offset by the parent's place. With no parent the object is a root and the
	/// numbers are world coordinates.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Text defaults to empty, and the label sits at its parent's origin because no position is
	/// passed.
	/// </summary>
	static UILabel Label(GameObject parent, string name, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UIPanel Panel(GameObject parent, string name)
	{
		return Make(name, parent).AddComponent<UIPanel>();
	}

	/// <summary>
	/// Generic form of Label and Panel for any component, such as UISlider, UIGrid, UIInput,
	/// UIAtlas or Rotator, on a new child at the parent's origin.
	/// </summary>
	static T Widget<T>(GameObject parent, string name) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>A button named after the message it sends to target: "OnPlay" makes PlayButton.</summary>
	static GameObject Button(GameObject parent, GameObject target, string function)
	{
		// Substring(2) drops the first two characters, so the function name needs at least two;
		// "OnMenu" gives MenuButton, which the news, Facebook, settings and shop panels each hold
		// under their own parent.
		UIButtonMessage button = Make(function.Substring(2) + "Button", parent).AddComponent<UIButtonMessage>();
		button.target = target;
		button.functionName = function;
		return button.gameObject;
	}

	/// <summary>
	/// One button per name, all sending to the same target, made in the order given.
	/// </summary>
	static void Buttons(GameObject parent, GameObject target, params string[] functions)
	{
		foreach (string function in functions)
			Button(parent, target, function);
	}

	/// <summary>
	/// Size is the full extent of the box, centred on the object, and a trigger box reports
	/// overlaps instead of blocking. The tag goes on the object, not the collider, and a null tag
	/// leaves the object's tag as it was.
	/// </summary>
	static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger, string tag = null)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		if (tag != null)
			go.tag = tag;
		return box;
	}

	/// <summary>
	/// The first clip becomes the default clip, so at least one clip must be given; an empty list
	/// throws at clips[0].
	/// </summary>
	static Animation Clips(GameObject go, params AnimationClip[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		animation.clips = clips;
		animation.clip = clips[0];
		return animation;
	}

	/// <summary>
	/// A row template with no parent, holding three labels that its ListFixtures component points
	/// at; both levels make List1 and List2 this way.
	/// </summary>
	static GameObject ListRow(string name)
	{
		GameObject row = Make(name);
		ListFixtures fixtures = row.AddComponent<ListFixtures>();
		fixtures.noLabel = Label(row, "No");
		fixtures.nameLabel = Label(row, "Name");
		fixtures.scoreLabel = Label(row, "Score");
		return Host.Prefab(row);
	}

	/// <summary>The settings panel both levels hold, with a button sending back to target.</summary>
	static UIPanel Settings(GameObject root, GameObject target, string back, out UISlider audio, out GameObject muted, out GameObject sensitivity, out UISlider sensitivitySlider, out UIPopupList control)
	{
		// The out parameters let each caller write the controls straight into its own fields, so
		// the menu and the game get the same panel wired to their own manager; the three controls
		// send OnAudio, OnSensitivity and OnControls to target.
		UIPanel panel = Panel(root, "SettingsPanel");
		audio = Widget<UISlider>(panel.gameObject, "AudioSlider");
		audio.eventReceiver = target;
		audio.functionName = "OnAudio";
		muted = Make("AudioDisabledBackGround", panel.gameObject);
		sensitivity = Make("Sensitivity", panel.gameObject);
		sensitivitySlider = Widget<UISlider>(sensitivity, "SensitivitySlider");
		sensitivitySlider.eventReceiver = target;
		sensitivitySlider.functionName = "OnSensitivity";
		control = Widget<UIPopupList>(panel.gameObject, "ActiveControl");
		control.eventReceiver = target;
		control.functionName = "OnControls";
		// Both choices start with two spaces as written, and Program's input command keeps the
		// spaces of the value typed, so a selection can match them exactly.
		control.items = new System.Collections.Generic.List<string> { "  Accelerometer", "  Touch Button" };
		Buttons(panel.gameObject, target, back);
		return panel;
	}

	static void BuildMenu()
	{
		// MenuManager and UI Root are the roots here, and they are two of the three roots
		// Program's show command walks.
		GameObject menuObject = Make("MenuManager");
		MenuManager menu = menuObject.AddComponent<MenuManager>();
		GameObject root = Make("UI Root");
		menu.test = new Material();

		// The audio object is tagged Audio before Host.Prefab, so the template the menu keeps
		// already carries the tag.
		GameObject audio = Make("AudioController");
		audio.tag = "Audio";
		audio.AddComponent<AudioController>();
		menu.audioController = Host.Prefab(audio);
		GameObject www = Make("WWWRequest");
		www.AddComponent<WWWRequest>();
		menu.wwwRequest = Host.Prefab(www);
		menu.list1 = ListRow("List1");
		menu.list2 = ListRow("List2");

		GameObject news = Make("News");
		News item = news.AddComponent<News>();
		item.title = Label(news, "Title");
		item.desc = Label(news, "Desc");
		item.URL_Caption = Label(news, "Link", "Read more");
		item.URL = Label(news, "URL");
		// The Read more caption carries its own UIButtonMessage with OnLink, so clicks on that
		// label send it.
		item.URL_Caption.gameObject.AddComponent<UIButtonMessage>().functionName = "OnLink";
		menu.newsPrefab = Host.Prefab(news).transform;

		menu.initBackground = Make("InitBackground", root);
		menu.friendsBackGround = Make("FriendsBackGround", root);
		menu.mainMenuPanel = Panel(root, "MainMenuPanel");
		// The main menu's fade tween is added switched off.
		menu.mainMenuPanel.gameObject.AddComponent<TweenAlpha>().enabled = false;
		Buttons(menu.mainMenuPanel.gameObject, menuObject, "OnPlay", "OnNews", "OnFriends", "OnSettings", "OnShop", "OnBack", "OnExit", "OnTickets");
		menu.loadingPanel = Panel(root, "LoadingPanel");
		menu.loadingPanel.gameObject.AddComponent<TweenAlpha>().enabled = false;
		// The loading panel starts fully transparent, and its tween is set to run from 0 to 1.
		menu.loadingPanel.GetComponent<TweenAlpha>().from = 0;
		menu.loadingPanel.GetComponent<TweenAlpha>().to = 1;
		menu.loadingPanel.alpha = 0;
		menu.loadingLabel = Label(menu.loadingPanel.gameObject, "LoadingLabel", "Loading...");

		menu.newsPanel = Panel(root, "NewsPanel");
		menu.newsPanel.alpha = 0;
		// The scroll area sits 50 up inside the news panel, with its own panel at alpha 0 and a
		// disabled SpringPanel. News rows in NewsGrid are 120 apart. uiGrid points at the scroll
		// object, which is the grid's parent.
		GameObject scroll = Make("NewsScroll", menu.newsPanel.gameObject, 0, 50);
		scroll.AddComponent<UIPanel>().alpha = 0;
		scroll.AddComponent<SpringPanel>().enabled = false;
		Make("NewsGrid", scroll).AddComponent<UIGrid>().cellHeight = 120;
		menu.uiGrid = scroll.transform;
		// The news count is kept as the Transform of a label that starts at "0".
		menu.noOfNews = Label(menu.newsPanel.gameObject, "NoOfNews", "0").transform;
		menu.pushScript = Make("PushScript", root).transform;
		Buttons(menu.newsPanel.gameObject, menuObject, "OnMenu");

		menu.appsPanel = Panel(root, "AppsPanel");
		Buttons(menu.appsPanel.gameObject, menuObject, "OnMenuFromAdv", "OnValriria", "OnFacebookButton", "OnTwitter", "OnIos", "OnAndroid");

		menu.facebookPanel = Panel(root, "FacebookPanel");
		GameObject facebook = menu.facebookPanel.gameObject;
		menu.facebookAnchor = Make("FacebookAnchor", facebook);
		Buttons(menu.facebookAnchor, menuObject, "OnFacebook");
		menu.facebookSuccessAnchor = Make("FacebookSuccessAnchor", facebook);
		menu.facebookLikePanel = Make("FacebookLikePanel", menu.facebookSuccessAnchor);
		Buttons(menu.facebookLikePanel, menuObject, "OnFBLike", "OnFBFriendRequest", "OnRecomand");
		menu.friendsPanel = Panel(facebook, "FriendsPanel");
		menu.myScoreLabel = Label(menu.friendsPanel.gameObject, "MyScoreLabel");
		menu.friendsScrollPanel = Panel(menu.friendsPanel.gameObject, "FriendsScrollPanel");
		menu.friendsGrid = Widget<UIGrid>(menu.friendsScrollPanel.gameObject, "FriendsGrid");
		menu.friendsGrid.cellHeight = 60;
		Buttons(facebook, menuObject, "OnMenu");
		// The panel is deactivated only after all its children exist, so the whole subtree,
		// including FriendsPanel and both anchors, starts inactive. Program's Find and show cannot
		// reach it until it is active again.
		NGUITools.SetActive(facebook, false);

		menu.popupPanel = Panel(root, "PopupPanel");
		GameObject popup = menu.popupPanel.gameObject;
		// The popup holds one 0.3 s clip as its default; the spinner and close button start hidden
		// while the message label stays active.
		Clips(popup, new AnimationClip("PopupPanel", 0.3f));
		menu.popupMessage = Label(popup, "PopupMessage");
		menu.popupSpinner = Widget<Rotator>(popup, "PopupSpinner");
		menu.popupSpinner.gameObject.SetActive(false);
		menu.popupCloseButton = Button(popup, menuObject, "OnPopupClose");
		menu.popupCloseButton.SetActive(false);

		// The menu's settings panel sends OnMenu from its back button and is switched off right
		// after it is built.
		menu.settingsPanel = Settings(root, menuObject, "OnMenu", out menu.audioSlider, out menu.audioDisabledBackGround, out menu.sensitivity, out menu.sensitivitySlider, out menu.activeControl);
		NGUITools.SetActive(menu.settingsPanel.gameObject, false);

		menu.shopPanel = Panel(root, "ShopPanel");
		GameObject shop = menu.shopPanel.gameObject;
		menu.playerName = Label(shop, "PlayerName");
		menu.butterflyCoins = Label(shop, "ButterflyCoins");
		menu.speedBoosterLabel = Label(shop, "SpeedBoosterLabel");
		menu.speedBoosterLabelButton = Label(shop, "SpeedBoosterLabelButton");
		menu.magnetLabel = Label(shop, "MagnetLabel");
		menu.magnetLabelButton = Label(shop, "MagnetLabelButton");
		// errorLabel keeps the label's GameObject, not the UILabel.
		menu.errorLabel = Label(shop, "ErrorLabel", "Not enough coins").gameObject;
		menu.boostProgressBar = Widget<UISlider>(shop, "BoostProgressBar");
		menu.magnetProgressBar = Widget<UISlider>(shop, "MagnetProgressBar");
		Buttons(shop, menuObject, "OnBoostUpgrade", "OnMagnetUpgrade", "OnMenu");
		// The shop starts inactive, like the Facebook and settings panels.
		NGUITools.SetActive(shop, false);
	}

	/// <summary>
	/// A bare particle system template, which PoolPrefabs adds to the pool's list.
	/// </summary>
	static GameObject Particle(string name)
	{
		GameObject go = Make(name);
		go.AddComponent<ParticleSystem>();
		return Host.Prefab(go);
	}

	/// <summary>
	/// Reads xz as x, z pairs and makes one child per pair at height 0.75, named with its index; an
	/// odd count drops the last value. Example: ("Obstacle", -4, 14, 0, 26, 4, 34) gives Obstacle0
	/// at (-4, 0.75, 14), Obstacle1 at (0, 0.75, 26) and Obstacle2 at (4, 0.75, 34).
	/// </summary>
	static Transform[] Points(GameObject parent, string name, params float[] xz)
	{
		Transform[] points = new Transform[xz.Length / 2];
		for (int i = 0; i < points.Length; i++)
			points[i] = Make(name + i, parent, xz[2 * i], 0.75f, xz[2 * i + 1]).transform;
		return points;
	}

	/// <summary>
	/// A 40 m piece of track along its z: a floor, slots for its contents, waypoints, its end
	/// turned by turn degrees, and trigger boxes with the given tags across its middle.
	/// </summary>
	static GameObject Piece(string name, float turn, string tag = "Untagged", params string[] triggers)
	{
		GameObject piece = Make(name);
		// The piece's own tag marks its kind: WaterFall pieces get a floor tagged Water, and the
		// others get Track.
		piece.tag = tag;
		PathFixtures fixtures = piece.AddComponent<PathFixtures>();
		// The floor is 16 wide and 40 long, centred at z 20 and y -0.5, so it runs from z 0 to z
		// 40 with its top flush with the piece's origin.
		Box(Make("Floor", piece, 0, -0.5f, 20), 16, 1, 40, false, tag == "WaterFall" ? "Water" : "Track");
		// PathTriggerPoint marks the middle of the piece, one unit up.
		fixtures.pathTrigger = Make("PathTriggerPoint", piece, 0, 1, 20).transform;
		fixtures.Obstacle = Points(piece, "Obstacle", -4, 14, 0, 26, 4, 34);
		GameObject coins = Make("Coins", piece);
		// Three coin lines at x -4, 0 and 4, each with three coins at z 6, 9 and 12 along it. Both
		// layers add 0.75, so the coins sit 1.5 above the piece. Only the lines are stored in
		// fixtures.Coin; the coins are their children.
		fixtures.Coin = Points(coins, "CoinLine", -4, 0, 0, 0, 4, 0);
		foreach (Transform line in fixtures.Coin)
			Points(line.gameObject, "Coin", 0, 6, 0, 9, 0, 12);
		fixtures.mCoin = Points(piece, "MegaCoin", -2, 18, 2, 18);
		fixtures.letters = Points(piece, "Letter", -2, 20, 2, 20);
		fixtures.wall = Points(piece, "Wall", 0, 30, 0, 36);
		fixtures.powerUp = Points(piece, "PowerUp", -3, 16, 3, 16);
		fixtures.myWaypoints = Points(piece, "Waypoint", 0, 10, 0, 30);
		// The second waypoint and End take the same turn about y, for example -10 degrees for Left
		// and 10 for Right.
		fixtures.myWaypoints[1].localRotation = Quaternion.Euler(0, turn, 0);
		// MyWayPoints gets the same array object as fixtures.myWaypoints.
		piece.AddComponent<MyWayPoints>().wayPoints = fixtures.myWaypoints;
		fixtures.end = Make("End", piece, 0, 0, 40).transform;
		fixtures.end.localRotation = Quaternion.Euler(0, turn, 0);
		// End2 sits 8 to the side at the far edge and is not turned.
		fixtures.end2 = Make("End2", piece, 8, 0, 40).transform;
		// Each trigger box is 16 by 4 by 4 at the piece's middle, named and tagged after its
		// string, so River carries both an EndWaterFall box and a GoldRush box at the same spot.
		foreach (string trigger in triggers)
			Box(Make(trigger, piece, 0, 1, 20), 16, 4, 4, true, trigger);
		return Host.Prefab(piece);
	}

	/// <summary>
	/// The cube trigger gets no tag. set configures the new component before Host.Prefab, so each
	/// template carries the type its caller chose.
	/// </summary>
	static GameObject Pickup<T>(string name, float size, Action<T> set) where T : Component
	{
		GameObject go = Make(name);
		Box(go, size, size, size, true);
		set(go.AddComponent<T>());
		return Host.Prefab(go);
	}

	static GameObject Obstacle(string name)
	{
		// The hit component takes no setting; the obstacle's look comes from the new material and
		// the two textures on ObstacleIntegrated.
		GameObject go = Pickup<ObstacleHitNew>(name, 2, o => { });
		ObstacleIntegrated integrated = go.AddComponent<ObstacleIntegrated>();
		integrated.material = new Material();
		integrated.texture = new Texture();
		integrated.texureOriginal = new Texture();
		return go;
	}

	/// <summary>
	/// The list's order becomes pool.prefabs, and each name matters: PoolManager looks prefabs up
	/// by name, and BuildGame matches names to generator fields.
	/// </summary>
	static GameObject[] PoolPrefabs()
	{
		var prefabs = new System.Collections.Generic.List<GameObject>();
		foreach (string name in Global.tracks)
			prefabs.Add(Piece(name, 0));
		// Turning pieces bend by 10 degrees, negative for left and positive for right.
		prefabs.Add(Piece("Left", -10));
		prefabs.Add(Piece("StraightDownLeft", -10));
		prefabs.Add(Piece("Right", 10));
		prefabs.Add(Piece("StraightDownRight", 10));
		prefabs.Add(Piece("StraightDown", 0, "Untagged", "GoldRush"));
		prefabs.Add(Piece("SmallWaterFall", 0, "WaterFall", "WaterFall"));
		// The WatreFall names stay as spelled; BuildGame maps them to the generator's fields by
		// replacing Watre with Water.
		prefabs.Add(Piece("WatreFallStart", 0, "WaterFall", "StartWaterFall"));
		prefabs.Add(Piece("WatreFallTile", 0, "WaterFall", "WaterFallTile"));
		prefabs.Add(Piece("River", 0, "WaterFall", "EndWaterFall", "GoldRush"));
		foreach (string name in Global.obstacles)
			prefabs.Add(Obstacle(name));
		prefabs.Add(Obstacle("BoulderWall"));
		prefabs.Add(Pickup<CoinHitNew>("ButterFlyCoin", 1, c => c.coinType = CoinType.SIMPLE_COIN));
		prefabs.Add(Pickup<PowerUpHit>("Magnet", 1.5f, p => p.powerUpType = PowerUpType.MAGNET));
		prefabs.Add(Pickup<PowerUpHit>("Boost", 1.5f, p => p.powerUpType = PowerUpType.BOOST));
		// C# gives foreach a new variable on each pass, so each lambda keeps its own letter; R
		// makes a LetterHit with letterType R, and so on.
		foreach (string letter in new[] { "R", "I", "V", "E", "U", "S", "H" })
			prefabs.Add(Pickup<LetterHit>(letter, 1.5f, l => l.letterType = letter));
		prefabs.Add(Particle("PowerUpParticle"));
		prefabs.Add(Particle("CoinParticle"));
		prefabs.Add(Particle("RiverRushParticle"));
		// The water drop is a UI sprite named drop, the same name DropManager lists in
		// dropSprites.
		GameObject drop = Make("WaterDrop");
		drop.AddComponent<UISprite>().spriteName = "drop";
		DropCallBack callBack = drop.AddComponent<DropCallBack>();
		prefabs.Add(Host.Prefab(drop));
		return prefabs.ToArray();
	}

	/// <summary>
	/// Five clips with LeanForward first, so it is the default; each rider stands one unit above
	/// the boat.
	/// </summary>
	static Animation Rider(GameObject boat, string name)
	{
		return Clips(Make(name, boat, 0, 1, 0), new AnimationClip("LeanForward", 0.3f), new AnimationClip("LeanBack", 0.3f),
			new AnimationClip("LeanLeft", 0.3f), new AnimationClip("LeanRight", 0.3f), new AnimationClip("Jump", 0.6f));
	}

	static void BuildGame()
	{
		// The GameManager object is the target of every button, settings control and cut scene
		// message in this level. The boat, both cameras, the cut scene and the generator are
		// separate roots.
		GameObject managerObject = Make("GameManager");
		GameManager game = managerObject.AddComponent<GameManager>();
		GameObject root = Make("UI Root");

		game.UI = Make("UI", root);
		game.coinCollectText = Label(game.UI, "CoinText");
		game.timeElapsedText = Label(game.UI, "ScoreText");
		game.riverRushProgress = Widget<UISlider>(game.UI, "RiverRushProgress");
		game.sideLeftButton = Make("SideLeftButton", game.UI);
		game.sideRightButton = Make("SideRightButton", game.UI);
		Buttons(game.UI, managerObject, "OnPause");
		game.scoreInfoUI = Make("ScoreInfoUI", root);
		game.gameOverUI = Make("GameOverUI", root);
		game.gameOverName = Label(game.gameOverUI, "GameOverName");
		game.gameOverCoinText = Label(game.gameOverUI, "GameOverCoins");
		game.gameOverTimeText = Label(game.gameOverUI, "GameOverScore");
		game.pauseUI = Make("PauseUI", root);
		Buttons(game.pauseUI, managerObject, "OnResume", "OnSettings", "OnMenu");

		// The game's settings panel sends OnBack from its back button.
		game.settingsPanel = Settings(root, managerObject, "OnBack", out game.audioSlider, out game.audioDisabledBackGround, out game.sensitivity, out game.sensitivitySlider, out game.activeControl);

		game.highScoreUI = Make("HighScoreUI", root);
		GameObject high = game.highScoreUI;
		game.myScore = Make("MyScore", high);
		game.myScoreLabel = Label(game.myScore, "MyScoreLabel");
		game.screen1 = Make("Screen1", high);
		Buttons(game.screen1, managerObject, "OnFacebook");
		game.screen2 = Make("Screen2", high);
		game.emailTextField = Widget<UIInput>(game.screen2, "EmailField");
		game.fnameTextField = Widget<UIInput>(game.screen2, "FirstNameField");
		game.lnameTextField = Widget<UIInput>(game.screen2, "LastNameField");
		Buttons(game.screen2, managerObject, "OnSend");
		game.screen3 = Make("Screen3", high);
		game.myScoreLabelScreen3 = Label(game.screen3, "MyScoreLabelScreen3");
		game.myHighScoreLabelScreen3 = Label(game.screen3, "MyHighScoreLabelScreen3");
		game.friendsScrollPanel = Panel(game.screen3, "FriendsScrollPanel");
		game.friendsGrid = Widget<UIGrid>(game.friendsScrollPanel.gameObject, "FriendsGrid");
		game.friendsGrid.cellHeight = 60;
		game.bgScreen = Make("BgScreen", high);
		// The high score screens share one set of buttons on HighScoreUI itself.
		Buttons(high, managerObject, "OnPlay", "OnNext", "OnMenu");
		game.list1 = ListRow("List1");
		game.list2 = ListRow("List2");

		GameObject popup = Make("Popup", root);
		// Here GameManager keeps the popup's Animation, not a panel.
		game.popUpPanel = Clips(popup, new AnimationClip("PopupPanel", 0.3f));
		game.popupMessage = Label(popup, "PopupMessage");
		game.popupSpinner = Widget<Rotator>(popup, "PopupSpinner");
		game.popupSpinner.gameObject.SetActive(false);
		game.popupCloseButton = Button(popup, managerObject, "OnPopupClose");
		game.popUpGoButton = Button(popup, managerObject, "OnPopUpGoLike");
		game.popupCloseButton.SetActive(false);
		game.popUpGoButton.SetActive(false);

		// The fade is a root object with a black GUITexture; its ScreenFade also holds
		// CrushTheRushPanel under UI Root.
		GameObject fade = Make("ScreenFade");
		fade.AddComponent<GUITexture>().color = Color.black;
		game.screenFade = fade.AddComponent<ScreenFade>();
		game.screenFade.crushTheRushPanel = Panel(root, "CrushTheRushPanel");

		GameObject guiCamera = Make("GUICamera", root);
		guiCamera.AddComponent<Camera>().orthographicSize = 1;
		guiCamera.AddComponent<AdjustOrthoSizeOnResize>();
		// DropManager is given the GUI camera, DropPanel and GUIAtlas; JumpSplash gets the same
		// manager further down.
		DropManager drops = Make("DropManager", root).AddComponent<DropManager>();
		drops.guiCamera = guiCamera.camera;
		drops.parentPanelRef = Panel(root, "DropPanel").gameObject;
		drops.guiAtlas = Widget<UIAtlas>(root, "GUIAtlas");
		drops.dropSprites = new[] { "drop" };

		// The boat starts 0.25 up at z 6, with a rigidbody of mass 1000 and a solid 3 by 0.5 by 4
		// box tagged Boat. The Player, CoinSensor and Magnet children are trigger boxes with tags
		// of their own.
		GameObject boat = Make("Boat", null, 0, 0.25f, 6);
		game.boat = boat;
		Rigidbody body = boat.AddComponent<Rigidbody>();
		body.mass = 1000;
		Box(boat, 3, 0.5f, 4, false, "Boat");
		Player player = boat.AddComponent<Player>();
		// Velocity limits are 14 and 24, and wayPoints starts as two empty slots.
		player.maxVelocity = 24;
		player.minVelocity = 14;
		player.useOfWaypoints = true;
		player.wayPoints = new Transform[2];
		Box(Make("Player", boat), 3, 1.5f, 4, true, "Player");
		Box(Make("CoinSensor", boat), 4, 2, 5, true, "CoinSensor");
		player.magnetTrigger = Make("Magnet", boat).transform;
		// The magnet trigger is 24 wide and 30 long, far larger than the 4 by 5 coin sensor, and
		// it starts inactive, as the trail does.
		Box(player.magnetTrigger.gameObject, 24, 4, 30, true, "Magnet");
		player.magnetTrigger.gameObject.SetActive(false);
		player.trail = Make("Trail", boat);
		player.trail.SetActive(false);
		player.magnetPower = Make("MagnetPower", boat).AddComponent<ParticleSystem>();
		player.magnetPower1 = Make("MagnetPower1", boat).AddComponent<ParticleSystem>();
		// One rider per character, each with the same five clips.
		player.manAnimationTarget = Rider(boat, "Man");
		player.womanAnimationTarget = Rider(boat, "Woman");
		player.girlAnimationTarget = Rider(boat, "Girl");
		player.boyAnimationTarget = Rider(boat, "Boy");
		player.dummyBoatPos = Make("DummyBoatPos", boat).transform;
		player.goldRushText = Make("GoldRushText", boat).AddComponent<GUIText>();
		// PersonDie refers back to the boat and has noOfTurns set to 3.
		PersonDie person = Make("Person", boat).AddComponent<PersonDie>();
		person.noOfTurns = 3;
		person.player = boat;
		JumpSplash splash = boat.AddComponent<JumpSplash>();
		GameObject splashObject = Make("JumpSplash", boat);
		// The splash clip lasts 0.5 s and is given JumpSpleshOver as a third argument;
		// JumpSpleshOverCallBack sits on the same object.
		splash.jumpSplashAnimation = Clips(splashObject, new AnimationClip("JumpSplash", 0.5f, "JumpSpleshOver"));
		splashObject.AddComponent<JumpSpleshOverCallBack>();
		splash.dropManager = drops;

		// The main camera is a perspective root 3 up and 4 back. BoatCamera gets the boat as its
		// target and HeightPos, 3 above the boat. Player gets the camera's transform.
		game.cam = Make("MainCamera", null, 0, 3, -4);
		game.cam.AddComponent<Camera>().orthographic = false;
		BoatCamera camera = game.cam.AddComponent<BoatCamera>();
		camera.target = boat.transform;
		camera.targetHeightPos = Make("HeightPos", boat, 0, 3, 0).transform;
		player.camTransform = game.cam.transform;

		game.sequenceCam = Make("SequenceCam");
		game.sequenceCam.AddComponent<Camera>();
		game.cutScene = Make("CutScene");
		game.cutSceneSequence = game.cutScene.AddComponent<USSequencer>();
		// The cut scene lasts 35 s and sends OnScream at 26 s and OnCutSceneEnd at 33 s to the
		// GameManager object.
		game.cutSceneSequence.Duration = 35;
		game.cutSceneSequence.events = new System.Collections.Generic.List<USMessageEvent>
		{
			new USMessageEvent { time = 26, receiver = managerObject, message = "OnScream" },
			new USMessageEvent { time = 33, receiver = managerObject, message = "OnCutSceneEnd" }
		};
		game.startingTunnel = Make("StartingTunnel", null, 0, 0, -20);

		// The pool and the generator share one object; the generator gets the pool, the boat and
		// the placement numbers as given.
		GameObject generatorObject = Make("Generator");
		PoolManager pool = generatorObject.AddComponent<PoolManager>();
		pool.prefabs = PoolPrefabs();
		GarvadorProceduralMapGenerator generator = generatorObject.AddComponent<GarvadorProceduralMapGenerator>();
		generator.poolManager = pool;
		generator.player = boat.transform;
		generator.preAllocation = 4;
		generator.coinProbability = 50;
		generator.minObsPlacement = 100;
		generator.maxObsPlacement = 1000;
		generator.wallPlacement = 250;
		generator.powerUpPlacement = 90;
		generator.letterPlacement = 110;
		GameObject trigger = Make("PathTrigger");
		Box(trigger, 16, 6, 2, true);
		// The path trigger is a 16 by 6 by 2 trigger box with the same preAllocation of 4 as the
		// generator.
		trigger.AddComponent<GarvadorPathTrigger>().preAllocation = 4;
		generator.pathTrigger = trigger.transform;
		// Fills each public GameObject field of the generator whose name equals a prefab's name
		// after Watre is replaced by Water; for example, WatreFallTile sets WaterFallTile. A name
		// with no such field, or with a field of another type, is passed over.
		foreach (GameObject prefab in pool.prefabs)
		{
			System.Reflection.FieldInfo field = typeof(GarvadorProceduralMapGenerator).GetField(prefab.name.Replace("Watre", "Water"));
			if (field != null && field.FieldType == typeof(GameObject))
				field.SetValue(generator, prefab);
		}

		// A very large flat box, 6 below the origin and tagged World, lies under the whole scene.
		Box(Make("World", null, 0, -6, 0), 100000, 1, 100000, false, "World");
	}
}
