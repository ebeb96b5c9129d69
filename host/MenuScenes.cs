// The start: the menu scenes (Splash, MainMenu, Loading, Movie), built in code with the objects and Inspector
// values their scripts look up or bind. Controls are named by what they do; world-list entries by world.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Eleven codes. Each becomes a "Language XX" button that calls ChangeLanguage plus the code on
	/// MenuController.
	/// </summary>
	static readonly string[] MenuLanguages = { "DE", "DK", "FI", "FR", "IS", "NO", "SE", "SP", "EN", "IT", "JP" };
	/// <summary>
	/// The order gives world-list entries 0 to 2 and their background colours by index, and the
	/// Movie scene's three movies.
	/// </summary>
	static readonly string[] MenuWorlds = { "Forest", "Cave", "Industry" };

	static void RegisterMenuScenes()
	{
		Engine.RegisterScene("Splash", SplashScene);
		Engine.RegisterScene("MainMenu", MainMenuScene);
		Engine.RegisterScene("Loading", LoadingScene);
		Engine.RegisterScene("Movie", MovieScene);
	}

	static void SplashScene()
	{
		// The analytics object lives on across loads; a second Splash load finds it and makes none.
		if (!Google.analytics)
		{
			GameObject ga = Build.Obj("GoogleAnalytics");
			Build.Add<GoogleAnalytics>(ga);
			Object.DontDestroyOnLoad(ga);
		}
		// The Splash camera gets the default "MainCamera" tag.
		Build.Camera("Camera Main", 0, 0, -10, 5);
		GameObject splash = Build.Obj("Splash");
		Splash script = Build.Add<Splash>(splash);
		// A blank sprite with no animations.
		Build.Sprite(splash);
		ScaleFixer(splash);
		// The Continue button sits 60 up from the bottom centre on screens from 640 to 1536 high,
		// and 30 up on smaller ones.
		PlacementFixer(Build.Button<UIButton>("Continue", splash, 0, 0, script, "OnClick").gameObject, 0, 60);
	}

	/// <summary>Screen-height intervals 0-640 and 640-1536 (the second matches 960x640), from the bottom centre.</summary>
	static void PlacementFixer(GameObject go, float x, float y)
	{
		// Screens up to 640 high get half the offsets: (0, 60) becomes (0, 30). Both intervals
		// measure from the bottom centre.
		var bottomCentre = new EZScreenPlacement.RelativeTo { horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_CENTER, vertical = EZScreenPlacement.VERTICAL_ALIGN.SCREEN_BOTTOM };
		Build.Add<EZPlacementResolutionFixer>(go, f =>
		{
			f._resolutions.Add(new EZPlacementResolutionFixer.ResolutionInterval { minScreenHeight = 0, maxScreenHeight = 640, screenPos = new Vector3(x / 2, y / 2, 0), relativeTo = bottomCentre });
			f._resolutions.Add(new EZPlacementResolutionFixer.ResolutionInterval { minScreenHeight = 640, maxScreenHeight = 1536, screenPos = new Vector3(x, y, 0), relativeTo = bottomCentre });
		});
	}

	/// <summary>
	/// Uniform scale 0.5 up to 640 high and 1 from 640 to 1536. The width override list holds one
	/// entry, scale 1.1 for the 1000 to 1100 range.
	/// </summary>
	static void ScaleFixer(GameObject go)
	{
		Build.Add<EZScaleResolutionFixer>(go, f =>
		{
			f._resolutions.Add(new EZScaleResolutionFixer.ResolutionInterval { minScreenHeight = 0, maxScreenHeight = 640, uniformScale = 0.5f });
			f._resolutions.Add(new EZScaleResolutionFixer.ResolutionInterval { minScreenHeight = 640, maxScreenHeight = 1536, uniformScale = 1f });
			f._resolutionsWidthOveride.Add(new EZScaleResolutionFixer.ResolutionInterval { minScreenHeight = 1000, maxScreenHeight = 1100, uniformScale = 1.1f });
		});
	}

	static void MainMenuScene()
	{
		// Named like the game's camera, so a Loading screen that comes back to the menu still fades out.
		Camera cam = Build.Camera("Camera Main", 0, 0, -10, 5);
		GameObject ui = Build.Obj("UIManager");
		// mask -1 sets every bit, so this camera's UI input covers all layers.
		Build.Add<UIManager>(ui, m => m.uiCameras = new[] { new EZCameraSettings { camera = cam, mask = -1 } });
		// Both font slots get empty text assets and blank materials.
		Build.Add<FontSelector>(ui, f =>
		{
			f.defaultFont = new TextAsset(""); f.defaultMaterial = new Material();
			f.japaneseFont = new TextAsset(""); f.japaneseMaterial = new Material();
		});
		Build.Audio(ui, Build.Clip("Fun park sound"));
		GameObject background = Build.Obj("Background", null, 0, 0, 5);
		Build.Sprite(background);
		Build.Add<MainMenuImage>(background);

		GameObject menu = Build.Obj("Menu");
		// Menu carries the panel manager, the controller, InitializeApplication and the shared
		// click sound that the world and level menus use.
		UIPanelManager panels = Build.Add<UIPanelManager>(menu);
		MenuController controller = Build.Add<MenuController>(menu, m => m.mainMenuMusic = Build.Clip("Main menu music", 60));
		InitializeApplication init = Build.Add<InitializeApplication>(menu);
		AudioSource click = Build.Audio(menu, Build.Clip("Click"));
		// Panel defaults to inactive, so all four panels start off.
		GameObject start = Build.Panel("Start", menu), world = Build.Panel("World", menu), level = Build.Panel("Level", menu);
		GameObject park = Build.Panel("FlowerPark", menu);
		WorldMenu worldMenu = Build.Add<WorldMenu>(world);
		LevelMenu levelMenu = Build.Add<LevelMenu>(level);
		// Cross-links are set before the panel builders run; those builders read init, controller
		// and the two menus.
		controller.initializeApplication = init;
		controller.levels = levelMenu;
		init.panelMenu = panels;
		init.worldMenu = worldMenu;
		init.levelMenu = levelMenu;

		StartPanel(start, panels, controller, init, worldMenu);
		WorldPanel(world, panels, controller, worldMenu, click);
		LevelPanel(level, panels, levelMenu, click);
		FunParkPanel(park);
		// The fun-park panel's Video button calls LevelMenu.ShowVideoFunpark.
		Build.Button<UIButton>("Video", park, 6, 4, levelMenu, "ShowVideoFunpark");
	}

	static void StartPanel(GameObject start, UIPanelManager panels, MenuController controller, InitializeApplication init, WorldMenu worldMenu)
	{
		// MainMenuAnimator receives the logo, the Play button and the pop-ups below;
		// InitializeApplication keeps the holder's placement and the animator.
		Build.Add<StartView>(start, v => v.uiPanelManager = panels);
		MainMenuAnimator animator = Build.Add<MainMenuAnimator>(start, a => { a.logoAnimTime = 1f; a.playButtonDelay = 0.5f; a.playButtonAnimTime = 0.5f; });
		GameObject holder = Build.Obj("Start Screen", start);
		init.startScreenHolder = Build.Add<EZScreenPlacement>(holder);
		init.startScreenMainAnimator = animator;

		animator.logoObject = Build.Obj("Logo", holder, 4, -1.5f);
		Build.Sprite(animator.logoObject);
		ScaleFixer(animator.logoObject);
		// Play switches to the World panel. Its label is a child of the button.
		animator.playButton = Build.PanelButton("Play", holder, 4, -4, "World").gameObject;
		Build.Text("Play Label", animator.playButton, 0, 0, "", "MENU_PLAY");
		Build.Text("Language Label", holder, 0, -5.5f, "", "MENU_LANGUAGE");

		// Pop-ups: the eleven languages, reset, rate, like (opens Facebook/Twitter), game center (removed on
		// Android by InitializeApplication) and the store (names with "Buy" are removed in the free edition).
		GameObject social = Build.Obj("Social", holder, 0, -8);
		LikeButton like = Build.Add<LikeButton>(social);
		Build.Button<UIButton>("Facebook", social, 0, 0, controller, "LikeFacebook");
		Build.Button<UIButton>("Twitter", social, 1.5f, 0, controller, "LikeTwitter");
		var popups = new List<UIButton>();
		// Every language button sits at the same spot, (0, -6.5). The rest of the pop-ups share
		// (0, -7).
		foreach (string l in MenuLanguages)
			popups.Add(Build.Button<UIButton>("Language " + l, holder, 0, -6.5f, controller, "ChangeLanguage" + l));
		popups.Add(Build.Button<UIButton>("Reset", holder, 0, -7, controller, "ResetGameData"));
		popups.Add(Build.Button<UIButton>("Rate", holder, 0, -7, controller, "RateThisApp"));
		popups.Add(Build.Button<UIButton>("Like", holder, 0, -7, like, "OnClicked"));
		popups.Add(Build.Button<UIButton>("GameCenter", holder, 0, -7, controller, "GotoGameCenter"));
		popups.Add(Build.Button<UIButton>("Buy", holder, 0, -7, worldMenu, "BuyGame"));
		popups.Add(Build.Button<UIButton>("Unlock Levels", holder, 0, -7, worldMenu, "BuyUnlockLevels"));
		popups.Add(Build.Button<UIButton>("Donate", holder, 0, -7, worldMenu, "BuyGameDonate"));
		// Each entry is a button name and a phrase key split at ':'. Find would return null, and
		// .gameObject would throw, if a name matched no pop-up; all five names exist above. The
		// language, Like and GameCenter buttons get no label.
		string[] labels = { "Reset:MENU_RESET", "Rate:MENU_RATE", "Buy:MENU_BUY_FULL", "Unlock Levels:MENU_UNLOCK_LEVELS", "Donate:MENU_DONATE" };
		foreach (string l in labels)
		{
			string[] p = l.Split(':');
			Build.Text(p[0] + " Label", popups.Find(b => b.name == p[0]).gameObject, 0, -0.6f, "", p[1]);
		}
		// 11 language buttons plus 7 others, 18 pop-up objects in all.
		animator.popUpAnimations = popups.ConvertAll(b => b.gameObject);
		// Controller and world menu share the same Unlock Levels object.
		controller.storeUnlockLevels = worldMenu.storeUnlockLevels = popups.Find(b => b.name == "Unlock Levels").gameObject;

		UIBtnWWW website = Build.Button<UIBtnWWW>("Website", holder, 8, -8);
		Build.Add<LinkLocalizer>(website.gameObject, l => l.linkKey = "LINK_WEBSITE");

		GameObject sound = Build.Obj("Sound", start);
		// Offset (-60, 60) from the bottom-right corner. EZScreenDeviceFix holds per-device
		// offsets for three devices.
		EZScreenPlacement soundPlace = Build.Add<EZScreenPlacement>(sound, p =>
		{
			p.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_RIGHT;
			p.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.SCREEN_BOTTOM;
			p.screenPos = new Vector3(-60, 60, 0);
		});
		Build.Add<EZScreenDeviceFix>(sound, d =>
		{
			d.device3Gs = new EZScreenDeviceFix.DeviceCustomSize { x = -30, y = 30 };
			d.device4 = new EZScreenDeviceFix.DeviceCustomSize { x = -70, y = 70 };
			d.deviceiPad = new EZScreenDeviceFix.DeviceCustomSize { x = -80, y = 80 };
		});
		SoundButtonHelper soundHelper = Build.Add<SoundButtonHelper>(sound);
		// buttonOn holds the button that calls SoundOff, and buttonOff the one that calls SoundOn.
		// Both are at the same spot.
		soundHelper.buttonOn = Build.Button<UIButton>("Sound Off", sound, 0, 0, soundHelper, "SoundOff").gameObject;
		soundHelper.buttonOff = Build.Button<UIButton>("Sound On", sound, 0, 0, soundHelper, "SoundOn").gameObject;
		Build.Text("Sound Label", sound, 0, 0.6f, "", "MENU_SOUND");
		// Both screen placements made in this panel are listed for the late update.
		Build.Add<EzGUILateUpdate>(start, u => u.list = new[] { init.startScreenHolder, soundPlace });
		Build.Add<VersionDisplay>(Build.Obj("Version", start));
	}

	static void WorldPanel(GameObject world, UIPanelManager panels, MenuController controller, WorldMenu worldMenu, AudioSource click)
	{
		worldMenu.menu = controller;
		worldMenu.uiPanelManager = panels;
		worldMenu.onClickSound = click;
		Build.Text("World Title", world, 0, 4.2f, "", "WORLD_SELECT_TITLE");
		worldMenu.scoreText = Build.Text("Total Score", world, 0, 3.6f);
		Build.PanelButton("Back", world, -6, 4, "Start");

		// The six entries WorldMenu.Awake picks from: free keeps 0-3, full keeps 0-2, 4 and 5.
		GameObject listObject = Build.Obj("World List", world);
		// Entries come from prefabItems in array order, which sets the indexes the note above
		// refers to.
		UIScrollList list = Build.Add<UIScrollList>(listObject, l => l.viewableArea = new Vector2(10, 6));
		var items = new List<PrefabListItem>();
		// The copy w keeps each prefab builder on its own world name and colour, even if the
		// builder runs after the loop.
		for (int i = 0; i < 3; i++)
		{
			int w = i;
			items.Add(new PrefabListItem { item = Engine.Prefab(() => WorldListItem(MenuWorlds[w], (BackgroundColorChanger.BackgroundColor)w)) });
		}
		// The same store builder fills two slots, index 3 and index 5.
		items.Add(new PrefabListItem { item = Engine.Prefab(BuyListItem) });
		items.Add(new PrefabListItem { item = Engine.Prefab(() =>
		{
			GameObject go = Build.Obj("FlowerPark");
			Build.Add<UIListItem>(go);
			Build.Text("FlowerPark Name", go, 0, 1.5f, "", "Funpark");
			Build.Add<WorldMenuItemFunpark>(go, f => f.scoreText = Build.Text("FlowerPark Score", go, 0, -2));
			return go;
		}) });
		items.Add(new PrefabListItem { item = Engine.Prefab(BuyListItem) });
		list.prefabItems = items.ToArray();
		Build.Add<ScrollSizeFixer>(listObject);
		Build.Add<PageSelector>(listObject, p => p.scrollList = list);
	}

	/// <summary>A world's entry: its name in every state, a lock when locked, medals, enemies and score once started.</summary>
	static GameObject WorldListItem(string name, BackgroundColorChanger.BackgroundColor color)
	{
		GameObject go = Build.Obj(name);
		Build.Add<UIListItem>(go);
		// The same colour goes to BackgroundColorComponent and WorldMenuItem.
		Build.Add<BackgroundColorComponent>(go, b => b._color = color);
		WorldMenuItem item = Build.Add<WorldMenuItem>(go, w => w.backgroundColor = color);
		SpriteText title = Build.Text(name + " Name", go, 0, 1.5f, "", name), locked = Build.Text(name + " Locked", go, 0, 0, "", "WORLD_LOCKED");
		item.medalText = Build.Text(name + " Medals", go, -1, -1);
		item.enemiesKilled = Build.Text(name + " Enemies Killed", go, -1, -1.5f);
		item.enemiesTotal = Build.Text(name + " Enemies Total", go, 0, -1.5f);
		item.scoreText = Build.Text(name + " Score", go, 0, -2);
		PackedSprite picture = Build.Sprite(Build.Obj(name + " Picture", go)), lockSprite = Build.Sprite(Build.Obj(name + " Lock", go));
		PackedSprite medal = Build.Sprite(Build.Obj(name + " Medal Icon", go, -1.5f, -1)), enemy = Build.Sprite(Build.Obj(name + " Enemy Icon", go, -1.5f, -1.5f));
		// The title appears in every state. The medal and enemy icons and their texts appear only
		// in Started.
		item.worldStateButtons = new List<WorldMenuItem.WorldStateListItem>
		{
			new WorldMenuItem.WorldStateListItem { state = WorldMenuItem.WorldState.Locked, images = new List<PackedSprite> { lockSprite }, texts = new List<SpriteText> { title, locked } },
			new WorldMenuItem.WorldStateListItem { state = WorldMenuItem.WorldState.Unlocked, images = new List<PackedSprite> { picture }, texts = new List<SpriteText> { title } },
			new WorldMenuItem.WorldStateListItem { state = WorldMenuItem.WorldState.Started, images = new List<PackedSprite> { picture, medal, enemy },
				texts = new List<SpriteText> { title, item.medalText, item.enemiesKilled, item.enemiesTotal, item.scoreText } }
		};
		return go;
	}

	/// <summary>The store entry (after Industry in the free edition, last in the full one); WorldMenu wires its
	/// buttons by their names: btnBuy opens the full version's store page, btnBuyDonateAndroid donates.</summary>
	static GameObject BuyListItem()
	{
		GameObject go = Build.Obj("Buy");
		Build.Add<UIListItem>(go);
		// Each label is a child of its button, 0.5 below it.
		Build.Text("btnBuy Label", Build.Button<UIButton>("btnBuy", go, 0, 0).gameObject, 0, -0.5f, "", "MENU_BUY_FULL");
		Build.Text("btnBuyDonateAndroid Label", Build.Button<UIButton>("btnBuyDonateAndroid", go, 0, -1).gameObject, 0, -0.5f, "", "MENU_DONATE");
		return go;
	}

	static void LevelPanel(GameObject level, UIPanelManager panels, LevelMenu levelMenu, AudioSource click)
	{
		levelMenu.uiPanelManager = panels;
		levelMenu.onClickSound = click;
		Build.Text("Level Title", level, 0, 4.2f, "", "LEVEL_SELECT_TITLE");
		Build.PanelButton("Back", level, -6, 4, "World");
		GameObject listObject = Build.Obj("Level List", level);
		// LevelMenu fills the list through itemsHolder from itemPrefab; the two video prefabs
		// differ only in their art.
		UIScrollList list = Build.Add<UIScrollList>(listObject, l => l.viewableArea = new Vector2(20, 8));
		Build.Add<PageSelector>(listObject, p => p.scrollList = list);
		levelMenu.itemsHolder = listObject;
		levelMenu.videoItemClipboard = Engine.Prefab(() => VideoItem("Clipboard"));
		levelMenu.videoItemBinocolars = Engine.Prefab(() => VideoItem("Binoculars"));
		levelMenu.itemPrefab = Engine.Prefab(() =>
		{
			// Both state buttons are named "Level": `press Level N` taps the Nth level of the grid, locked or not.
			GameObject go = Build.Obj("Level Item");
			LevelMenuItem item = Build.Add<LevelMenuItem>(go);
			// Both state objects share one spot; LevelMenuItem holds them as unlockedObject and
			// lockedObject.
			item.unlockedObject = Build.Button<UIButton>("Level", go, 0, 0).gameObject;
			item.lockedObject = Build.Button<UIButton>("Level", go, 0, 0).gameObject;
			Build.Text("Level Locked", item.lockedObject, 0, 0, "", "WORLD_LOCKED");
			item.levelIdText = Build.Text("Level Number", go, 0, 0.3f);
			item.enemiesText = Build.Text("Level Enemies", go, 0, -0.3f);
			item.medal = Build.Obj("Medal", go, 0.4f, 0.4f);
			item.eye = Build.Obj("Eye", go, -0.4f, 0.4f);
			Build.Sprite(item.medal);
			Build.Sprite(item.eye);
			return go;
		});
	}

	static GameObject VideoItem(string art)
	{
		GameObject go = Build.Obj("Video");
		Build.Add<UIButton>(go);
		Build.Sprite(Build.Obj(art, go));
		Build.Text("Video Label", go, 0, -0.6f, "", "LEVEL_VIDEO");
		return go;
	}

	/// <summary>Six parks; each has a locked and an unlocked button (both off until FlowerLevelItem.SetData).</summary>
	static void FunParkPanel(GameObject park)
	{
		Build.Add<FlowerParkMenu>(park);
		Build.Text("FlowerPark Title", park, 0, 4.2f, "", "FUNPARK_SELECT_TITLE");
		Build.Text("FlowerPark Hint", park, 0, 3.6f, "", "FUNPARK_LOCKED");
		Build.PanelButton("Back", park, -6, 4, "World");
		// Six items, 2 units apart from x -5, so x runs -5, -3, ..., 5. order is the 0-based
		// position.
		for (int i = 0; i < 6; i++)
		{
			string name = "Fun Park " + (i + 1);
			GameObject go = Build.Obj(name + " Item", park, -5 + 2 * i, 0);
			FlowerLevelItem item = Build.Add<FlowerLevelItem>(go);
			item.order = i;
			item.locked = Build.Obj("Locked", go);
			item.unlocked = Build.Obj("Unlocked", go);
			UIButton locked = Build.Button<UIButton>(name + " Locked", item.locked, 0, 0), unlocked = Build.Button<UIButton>(name, item.unlocked, 0, 0);
			item.levelId = Build.Text(name + " Id", go, 0, 0.6f);
			item.numFlowers = Build.Text(name + " Score", go, 0, -1.2f);
			// The renderers of both buttons and both texts start off, and below both buttons are
			// disabled.
			foreach (Component c in new Component[] { locked, unlocked, item.levelId, item.numFlowers })
				c.renderer.enabled = false;
			locked.controlIsEnabled = unlocked.controlIsEnabled = false;
		}
	}

	/// <summary>Loaded additively over the menu or a level; it stays through the level load (kept across loads)
	/// until LoadingLevel has faded it out and destroyed it.</summary>
	static void LoadingScene()
	{
		GameObject root = Build.Obj("Loading");
		// DontDestroyOnLoad on the root keeps its whole hierarchy, including the camera parented
		// below, through scene loads.
		Object.DontDestroyOnLoad(root);
		Build.Add<Loading>(root);
		Build.Add<LoadingLevel>(root);
		// The camera is left "Untagged", so it does not carry the "MainCamera" tag the other
		// scenes' cameras use. It sees only the Hud layer.
		Camera hud = Build.Camera("Loading Camera", 0, 0, -10, 5, "Untagged");
		hud.cullingMask = 1 << Layers.Hud;
		hud.transform.parent = root.transform;
		// Four images, all tagged "TMPLoad". Only the two named "img" get LoadingScreenImage: the
		// first (i = 1) is NORMAL and the second (i = 2) is DONATE. The lambda reads i while Add
		// runs it.
		string[] images = { "BackgroundLoading", "img", "img", "img hero" };
		for (int i = 0; i < images.Length; i++)
		{
			GameObject go = Build.Obj(images[i], root);
			go.tag = "TMPLoad";
			Build.Sprite(go);
			if (images[i] == "img")
				Build.Add<LoadingScreenImage>(go, s => s.imageType = i == 1 ? LoadingScreenImage.LoadingIconType.NORMAL : LoadingScreenImage.LoadingIconType.DONATE);
		}
		GameObject banner = Build.Obj("Loading Banner", root);
		Build.Add<SimpleSprite>(banner);
		// The banner is centred horizontally on the screen.
		Build.Add<EZScreenPlacement>(banner, p => p.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_CENTER);
	}

	/// <summary>MovieDriver shows the movie of MovieDriver.NextMovie: a strip dragged up (swipe) to its end.</summary>
	static void MovieScene()
	{
		Build.Camera("Camera Main", 0, 0, -10, 5);
		GameObject root = Build.Obj("Movie");
		MovieDriver driver = Build.Add<MovieDriver>(root);
		// Each world gets an inactive movie object with a 10-second clip and a draggable strip
		// titled with the world key. The driver looks movies up by world name.
		foreach (string w in MenuWorlds)
		{
			GameObject movie = Build.Obj(w + " Movie", root, active: false);
			Build.Add<Animation>(movie, a => a.clip = new AnimationClip(w + " movie", 10f));
			Build.Add<MovieObject>(movie);
			GameObject strip = Build.Obj(w + " Strip", movie);
			Build.Sprite(strip);
			Build.Add<DragScroll>(strip);
			Build.Text(w + " Movie Title", strip, 0, 0, "", w);
			driver.movies.Add(new MovieDriver.Movie { world = w, objectWithMovie = movie });
		}
	}
}
