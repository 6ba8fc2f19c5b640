using System;
using UnityEngine;
using static Kit;

// Builders for the four play scenes (Tutorial, GameScene, TimeBasedScene, NeverEndScene): one
// layout, the mode's descriptor on the descriptor object. Enemies walk from four spawn points to
// the target in about 15 s; the HUD camera looks down on the field with the HUD just below it,
// so its ray hits a HUD button first and, past the HUD, the gems and new items on the ground.
public static class GameScenes
{
	const float HudHeight = 3.5f;   // the HUD plane, above everything clickable on the ground

	public static void Register()
	{
		Engine.RegisterScene("Tutorial", () => Build("Tutorial", typeof(TutorialDescriptor)));
		Engine.RegisterScene("GameScene", () => Build("GameScene", typeof(WaveDescriptor01), typeof(WaveDescriptor02), typeof(WaveDescriptor03)));
		Engine.RegisterScene("TimeBasedScene", () => Build("TimeBasedScene", typeof(TimeBasedDescriptor)));
		Engine.RegisterScene("NeverEndScene", () => Build("NeverEndScene", typeof(NeverEndDescriptor)));
	}

	static void Build(string scene, params Type[] descriptors)
	{
		bool tutorial = scene == "Tutorial";
		var gm = Comp<GameManager>("GameManager");
		gm.soundClickPrefab = Sound("SoundClick");
		gm.lostGameSound = Sound("LostGameSound");

		// World: the field between four spawn points (z 16 to 18) and the enemies' target (z -20).
		var target = Obj("EnemyTarget", null, new Vector3(0, 0, -20));
		var spawns = new GameObject[4];
		float[] sx = { -12, -4, 4, 12 };
		for (int i = 0; i < 4; i++) {
			spawns[i] = Obj("SpawnPoint0" + (i + 1), null, new Vector3(sx[i], 0, i == 0 || i == 3 ? 16 : 18));
			Obj("Smoke", spawns[i]).SetActive(false);
		}
		// The tutorial starts near its waiting ninja (placed by EnemyManager at -46.6, 0, 98.5).
		var start = tutorial ? new Vector3(-44, 0, 90) : new Vector3(0, 0, -10);
		var player = Player(start);
		gm.player = player;
		if (tutorial) CheckPoints();

		gm.rockMaterial = Mat("Rock");
		gm.groundMaterial = Mat("Ground");
		gm.waterDayLight = Mat("WaterDay");
		gm.waterNoonLight = Mat("WaterNoon");
		gm.waterNightLight = Mat("WaterNight");
		gm.skyboxList = new[] { Mat("SkyDay"), Mat("SkyNoon"), Mat("SkyNight") };
		gm.river = Rend(Obj("River", null, new Vector3(30, -0.5f, 0)), gm.waterDayLight).gameObject;
		Rend(Obj("Ground"), gm.groundMaterial);
		Rend(Obj("Rocks", null, new Vector3(-30, 0, 0)), gm.rockMaterial);
		var sun = Comp<Light>("DirectionalLight", null, new Vector3(0, 50, 0));
		gm.directionalLight = sun.gameObject;
		gm.sun = new[] { sun };
		gm.fallingLeaves = Obj("FallingLeaves", null, new Vector3(0, 12, 0));
		for (int i = 1; i <= 2; i++) Obj("Leaves" + i, gm.fallingLeaves);
		gm.lampsLight = Obj("LampsLight");
		for (int i = 1; i <= 2; i++) Comp<Light>("LampLight", Obj("Lamp" + i, gm.lampsLight, new Vector3(i * 10 - 15, 3, -18)));

		// Cameras: main (follows the player; CameraController), minimap above the field, loading
		// (off), and the HUD camera: fixed, looking straight down over the field (screen up is +z,
		// as the joypad reads it), with the HUD just below it. Its ray hits a HUD button first and,
		// where there is none, goes on to the gems and new items on the ground.
		var eye = start + (tutorial ? new Vector3(-2, 10, 5) : new Vector3(0, 10, -5));
		var main = Cam("Main Camera", eye, Vector3.zero);
		main.transform.LookAt(player.transform);
		main.gameObject.AddComponent<CameraController>().target = player.transform;
		main.gameObject.AddComponent<SmoothFollow3D>().enabled = false;
		gm.mainCamera = main;
		var centre = tutorial ? new Vector3(-17.5f, 0, 37.5f) : new Vector3(0, 0, -3);
		float size = tutorial ? 63 : 24;
		var hudCam = Cam("ScreenControllerCamera", centre + new Vector3(0, HudHeight + 1.5f, 0), new Vector3(90, 0, 0), "Untagged");
		hudCam.orthographicSize = size;
		gm.screenControllerCamera = hudCam;
		gm.minimapCamera = Cam("MinimapCamera", new Vector3(0, 60, 0), new Vector3(90, 0, 0), "Untagged");
		gm.minimapCamera.orthographicSize = 40;
		if (tutorial) gm.minimapCamera.gameObject.SetActive(false);
		gm.loadingCamera = Cam("LoadingCamera", new Vector3(0, -1000, 0), Vector3.zero, "Untagged", false);
		gm.loadingTexture = gm.loadingCamera.gameObject.AddComponent<GUITexture>();
		gm.loadingTexture.enabled = false;

		// HUD root, unrotated: local x and z are screen pixels (1334 x 1000 over the camera's
		// view), local y is the height toward the camera; hidden parts wait at y 9999 or x 9999.
		var hud = Obj("ScreenController", null, centre + new Vector3(0, HudHeight, 0));
		float px = size / 500;
		hud.transform.localScale = new Vector3(px, px, px);
		Hud(gm, hud, player, tutorial);

		// Managers.
		var enemies = Comp<EnemyManager>("EnemyManager");
		Enemies(enemies);
		enemies.enemyTarget = target;
		gm.enemyManager = enemies;
		var heroes = Comp<HeroManager>("HeroManager");
		Heroes(heroes);
		gm.heroManager = heroes;
		var waves = Comp<WaveController>("WaveController");
		waves.spawnPoint = spawns;
		// One enemy a second where time presses: a time-based wave must be cleared within its
		// first 12 s, and the tutorial frees the ninjas that are out by its fourth checkpoint.
		if (tutorial || scene == "TimeBasedScene") waves.enemyCreationInterval = 1;
		waves.waveDescriptor = Obj("WaveDescriptor");
		foreach (var d in descriptors) waves.waveDescriptor.AddComponent(d);
		waves.textClockCount = Text("TextClockCount", hud, V(120, 440), "00");
		waves.textClockCount.GetComponent<MeshRenderer>().material = Mat("Clock");
		waves.textClockCountBackground = Text("TextClockCountBackground", hud, V(124, 436, -1), "00");
		if (tutorial) {
			waves.tutorialPages = new GameObject[8];
			for (int i = 0; i < 8; i++) {
				// Flat pages, opened by scaling x and z (screen axes) to 1.5 and 1.35.
				var page = Rend(Obj("TutorialPage" + i, hud, V(0, 0, -3)), null).gameObject;
				page.transform.localScale = i == 0 ? new Vector3(1.5f, 1, 1.35f) : new Vector3(0, 1, 0);
				waves.tutorialPages[i] = page;
			}
		}

		var combo = Comp<ComboController>("ComboController");
		combo.hitEffect = new[] { Prefab("ComboHit1"), Prefab("ComboHit2"), Prefab("ComboHit3"), Prefab("ComboHit4") };
		combo.trailController = player.GetComponentInChildren<TrailController>();
		gm.comboController = combo;
		var bags = Comp<MoneyBagController>("MoneyBagController");
		bags.moneyBagPrefab = Prefab("MoneyBag", typeof(MeshRenderer));
		bags.moneyBagSoundPrefab = Sound("MoneyBagSound");
		var music = Comp<AudioSource>("FightMusic");
		music.gameObject.AddComponent<FightMusicController>();
		// Slides along world z (the HUD camera's screen up) from 50 to -100 and back.
		var confirmation = Comp<PurchaseConfirmationPanel>("PurchaseConfirmationPanel", null, new Vector3(centre.x, HudHeight + 0.5f, 50));
		confirmation.textConfirmationText = Text("TextConfirmation", confirmation.gameObject, Vector3.zero, "");
		confirmation.textConfirmationTextBackground = Text("TextConfirmationBackground", confirmation.gameObject, new Vector3(0.05f, -0.05f, -0.05f), "");

		// Gems: slot 0 drops in the tutorial (emerald, steps the tutorial) and level 1; the win gem
		// of each level is a ruby or an amber.
		string[] gems = { tutorial ? GameManager.TAG_EMERALD : GameManager.TAG_RUBY, GameManager.TAG_SEA_WATER,
			GameManager.TAG_AMBER, GameManager.TAG_AMETHYST, GameManager.TAG_JASPER, GameManager.TAG_RUBY };
		gm.gemPrefab = new GemController[gems.Length];
		for (int i = 0; i < gems.Length; i++) gm.gemPrefab[i] = GemPrefab(gems[i]);
	}

	// The hero "Wushi": steered by the HUD joypad, with the sword trails the combo shows.
	static PlayerController Player(Vector3 pos)
	{
		var go = Obj("Wushi", null, pos);
		var p = go.AddComponent<PlayerController>();
		p.characterController = go.AddComponent<CharacterController>();
		p.characterController.center = new Vector3(0, 1, 0);
		p.wushiAnimation = go.AddComponent<Animation>();
		var trails = Comp<TrailController>("SwordTrails", go, new Vector3(0, 1, 0.5f));
		trails.trails = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			trails.trails[i] = Obj("Trail" + (i + 1), trails.gameObject);
			trails.trails[i].SetActive(false);
		}
		return p;
	}

	// Tutorial markers along the way from the waiting ninja to the field. CheckPoint03 to 05 wait
	// under the ground until the tutorial raises them to y 5.5.
	static void CheckPoints()
	{
		Vector3[] at = { new Vector3(-38, 5.5f, 78), new Vector3(-28, 5.5f, 58), new Vector3(-18, -20, 40),
			new Vector3(-10, -20, 24), new Vector3(-4, -20, 6) };
		for (int i = 0; i < at.Length; i++) {
			var box = Obj("CheckPoint0" + (i + 1), null, at[i]).AddComponent<BoxCollider>();
			box.size = new Vector3(6, 12, 6);
			box.isTrigger = true;
		}
	}

	static void Hud(GameManager gm, GameObject hud, PlayerController player, bool tutorial)
	{
		gm.btnStart = Button("btnStart", hud, 255, 0, 160);
		Obj("StartLabel", gm.btnStart, V(0, 0, 1));
		gm.btnPause = Button("btnPause", hud, 540, 440, 80);
		gm.btnPlay = Button("btnPlay", hud, 540, 440, 80);
		gm.btnOpenShopping = Button("btnOpenShopping", hud, 300, 440, 80);
		gm.textKillCount = Text("TextKillCount", hud, V(-600, 440), "0");
		gm.textKillCountBackground = Text("TextKillCountBackground", hud, V(-596, 436, -1), "0");
		gm.textScoreCount = Text("TextScoreCount", hud, V(-420, 440), "000");
		gm.textScoreCountBackground = Text("TextScoreCountBackground", hud, V(-416, 436, -1), "000");
		gm.textCoinCount = Text("TextCoinCount", hud, V(-240, 440), "000000");
		gm.textCoinCountBackground = Text("TextCoinCountBackground", hud, V(-236, 436, -1), "000000");
		gm.chancesCount = Rend(Obj("ChancesCount", hud, V(-60, 440)), null).gameObject;
		gm.chancesMaterial = new[] { Mat("Chances1"), Mat("Chances2"), Mat("Chances3") };
		player.joypad = Button("Joypad", hud, -500, -330, 150);

		// Pause dialog, hidden at y 9999 until the game pauses; OK leaves, Cancel resumes.
		var dialogGo = Obj("AlertDialog", hud, new Vector3(0, 9999, 0));
		var dialog = dialogGo.AddComponent<AlertDialog>();
		// Shown at y 0; its buttons sit a little nearer the camera than the HUD's.
		dialog.btnOk = Button("OK", dialogGo, -150, -100, 100, 4).transform;
		dialog.btnCancel = Button("Cancel", dialogGo, 150, -100, 100, 4).transform;
		dialog.dialogCamera = gm.screenControllerCamera;
		dialog.baseScript = gm;
		gm.alertDialog = dialogGo;

		// End screen, slid to local (0, 0, 100) by the end of the game; both messages stay active.
		// Its reload button closes the level to the mode's end scene, so it comes into view only then.
		var end = Obj("EndScreen", hud, new Vector3(0, 9999, 100));
		gm.winMessage = Obj("WinMessage", end, V(0, 60, 1));
		Obj("LostMessage", end, V(0, -60, 1));
		gm.btnReload = Button("btnReload", end, 0, -200, 80, 1);

		// Items column at the right edge: bomb, archer, sorceress, sword (ItemsController's order),
		// each with its upgrade button to the left.
		var ic = Comp<ItemsController>("ItemsController");
		gm.itemsController = ic;
		ic.soundClickPrefab = gm.soundClickPrefab;
		ic.soundSwipePrefab = Sound("SoundSwipe");
		ic.minimapCamera = gm.minimapCamera;
		ic.attackItemsMenu = Obj("AttackItems", hud);
		ic.upgradeItemsMenu = Obj("UpgradeItems", hud);
		string[] names = { "Bomb", "Archer", "Sorceress", "Sword" };
		ic.itemList = new ItemController[4];
		ic.btnUgradeItems = new BtnUpgrateItemController[4];
		for (int i = 0; i < 4; i++) {
			float y = -420 + 120 * i;
			ic.itemList[i] = Item(names[i], ic.attackItemsMenu, y, i == 3);
			var up = Button("BtnUpgrade" + names[i], ic.upgradeItemsMenu, 480, y, 80).AddComponent<BtnUpgrateItemController>();
			up.btnUpgradeItem = Obj("Arrow", up.gameObject);
			up.btnUpgradeItem.SetActive(false);
			ic.btnUgradeItems[i] = up;
		}
		ic.swordIcon = Button("SwordIcon", ic.itemList[3].gameObject, 0, 0, 100);
		ic.closeIcon = Obj("CloseIcon", ic.upgradeItemsMenu, V(480, 60));
		ic.extraBombsLable = Text("ExtraBombsLabel", ic.attackItemsMenu, V(640, -380, 1), "0");
		ic.archerMaterial = Mat("Archer");
		ic.archerLimitMaterial = Mat("ArcherLimit");
		ic.sorceressMaterial = Mat("Sorceress");
		ic.sorceressLimitMaterial = Mat("SorceressLimit");
		ic.itemSpawnPoint = Obj("ItemSpawnPoint", null, tutorial ? new Vector3(-40, 1, 88) : new Vector3(3, 1, -8));
		ic.newItemPrefab = new[] { NewItem("NewItemBomb", ItemsController.TAG_NEW_ITEM_BOMB),
			NewItem("NewItemArcher", ItemsController.TAG_NEW_ITEM_ARCHER), NewItem("NewItemSorceress", ItemsController.TAG_NEW_ITEM_SORCERESS) };
		var bomb = Obj("Bomb");
		Rend(bomb, null);
		var bc = bomb.AddComponent<BombController>();
		bc.explosionPrefab = Prefab("Explosion");
		ic.bombPrefab = Asset(bomb);
		ic.priceDescriptor = Comp<PriceDescriptor>("PriceDescriptor");

		// The shop, hidden at y 9999 until show() slides it in, in front of the other buttons.
		var shop = Comp<ShoppingController>("ShopPanel", hud, new Vector3(0, 9999, 0));
		shop.btnGoldPack = Button("btnGoldPack", shop.gameObject, -300, 0, 120, 6);
		shop.btnExtraBombs = Button("btnExtraBombs", shop.gameObject, -100, 0, 120, 6);
		shop.btnMoreHeroes = Button("btnMoreHeroes", shop.gameObject, 100, 0, 120, 6);
		shop.btnClose = Button("btnClose", shop.gameObject, 300, 200, 80, 6);
	}

	// An item slot: the item (clicked; hidden while locked), its locked look and its labels.
	static ItemController Item(string name, GameObject menu, float y, bool sword)
	{
		var slot = Obj("Slot" + name, menu, V(600, y));
		var go = sword ? Obj("Item" + name, slot) : Button("Item" + name, slot, 0, 0, 100);
		Rend(go, null);
		var item = go.AddComponent<ItemController>();
		item.itemType = name;
		item.txtItemLevel = Text("Level" + name, slot, V(35, -40, 1), "0");
		if (sword) return item;
		item.disableItem = Obj("Disabled" + name, slot);
		if (name != "Bomb") item.txtItemCount = Text("Count" + name, slot, V(-35, -40, 1), "0/3");
		go.SetActive(false);
		item.txtItemLevel.gameObject.SetActive(false);
		if (item.txtItemCount != null) item.txtItemCount.gameObject.SetActive(false);
		return item;
	}

	static GameObject NewItem(string name, string tag)
	{
		var go = Obj(name);
		go.tag = tag;
		Rend(go, null);
		go.AddComponent<BoxCollider>().enabled = false;
		go.AddComponent<NewItemController>();
		go.transform.localScale = Vector3.zero;
		return Asset(go);
	}

	// A gem: GemController root / Pivot (grows to 50) / Gem (tagged, collider on once grown) and
	// PivotCamera, the point the camera follows while the gem is shown.
	static GemController GemPrefab(string tag)
	{
		var root = Obj("Gem" + tag.Substring(3));
		var gem = root.AddComponent<GemController>();
		gem.pivot = Obj("Pivot", root);
		gem.pivot.transform.localScale = Vector3.zero;
		var g = Obj("Gem", gem.pivot);
		g.tag = tag;
		Rend(g, null);
		var box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(0.03f, 0.03f, 0.03f);
		box.enabled = false;
		gem.pivotCamera = Obj("PivotCamera", gem.pivot, new Vector3(0, 0.05f, -0.1f));
		Asset(root);
		return gem;
	}

	static void Enemies(EnemyManager em)
	{
		em.whiteNinjaMaterial = Mat("WhiteNinja");
		em.redNinjaMaterial = Mat("RedNinja");
		em.blackNinjaMaterial = Mat("BlackNinja");
		em.ninjaPrefab = Enemy("Ninja", 1, "rezhe_all/jioneGRP/spine1", "rezhe_all/jioneGRP/");
		em.bigMustachePrefab = Enemy("BigMustache", 1, "Blade_Master_01_blade_master", "");
		em.badGirlPrefab = Enemy("BadGirl", 30, "group4/Group/Main/DeformationSystem/Root_M", "");
		em.bigBossBigMustachePrefab = Enemy("BigBossBigMustache", 1.5f, "Blade_Master_01_blade_master", "");
		em.bigBossBigBadGirlPrefab = Enemy("BigBossBadGirl", 30, "group4/Group/Main/DeformationSystem/Root_M", "");
		var ugly = Obj("BigBossUglyGuy");
		ugly.AddComponent<EnemyBigBossUglyGuy>().fireBallPrefab = Prefab("FireBall", typeof(MeshRenderer));
		Obj("MagicSpawnPoint", ugly, new Vector3(0, 2, 0.5f));
		em.bigBossUglyGuyPrefab = Enemy(ugly, 1.5f, "group16/st1", "");
		em.particleBadGirlReborn = Prefab("BadGirlRebornSmoke");
		em.ninjaDyingSounds = new[] { Sound("NinjaDying1"), Sound("NinjaDying2") };
		em.bigMustacheDyingSounds = new[] { Sound("MustacheDying") };
		em.badGirlDyingSounds = new[] { Sound("BadGirlDying") };
		em.uglyGuyDyingSounds = new[] { Sound("UglyGuyDying") };
		em.bloodPrefab = new[] { Prefab("Blood") };
		em.minimapPointPrefab = Prefab("MinimapPoint", typeof(MeshRenderer), typeof(MinimapPointController)).GetComponent<MinimapPointController>();
	}

	static GameObject Enemy(string name, float scale, string pivot, string dir) => Enemy(Obj(name), scale, pivot, dir);

	// An enemy body: CharacterController and Animation on the root, the children its class finds
	// by path (pivot with a renderer, BloodSpawnPoint and Shadow under dir).
	static GameObject Enemy(GameObject go, float scale, string pivot, string dir)
	{
		// The controller's box scales with the body, so it is given in the body's own units.
		var cc = go.AddComponent<CharacterController>();
		cc.radius = 0.5f / scale;
		cc.height = 2 / scale;
		cc.center = new Vector3(0, 1 / scale, 0);
		go.AddComponent<Animation>();
		var parent = go;
		foreach (var part in pivot.Split('/')) parent = Obj(part, parent);
		Rend(parent, null);
		var holder = dir == "" ? go : go.transform.Find(dir.TrimEnd('/')).gameObject;
		Obj("BloodSpawnPoint", holder, new Vector3(0, 1.2f / scale, 0));
		Obj("Shadow", holder);
		go.transform.localScale = new Vector3(scale, scale, scale);
		return Asset(go);
	}

	static void Heroes(HeroManager hm)
	{
		hm.heroSpawnPoint = Obj("HeroSpawnPoint", null, new Vector3(-6, 0, -18)).transform;
		hm.heroTarget = Obj("HeroTarget", null, new Vector3(-4, 0, -4));
		hm.archerDyingSounds = new[] { Sound("ArcherDying") };
		hm.sorceressDyingSounds = new[] { Sound("SorceressDying") };
		var archer = Hero("Archer", "Mesh");
		archer.AddComponent<HeroArcher>();
		var sorceress = Hero("Sorceress", "polySurface17");
		var s = sorceress.AddComponent<HeroSorceress>();
		s.type = HeroBase.HeroType.sorceress;
		Obj("SpellSpawnPoint", sorceress, new Vector3(0, 1.5f, 0.5f));
		var bolt = Obj("LightningBolt", sorceress, new Vector3(0, 1.5f, 0.5f));
		s.lightningBolt = bolt.AddComponent<LightningBolt>();
		s.lightningBoltParticleRenderer = bolt.AddComponent<ParticleRenderer>();
		s.lightningBoltParticleRenderer.enabled = false;
		foreach (var h in new[] { archer, sorceress }) {
			var hero = h.GetComponent<HeroBase>();
			hero.attackSoundPrefab = Sound(h.name + "AttackSound");
			var skeleton = Obj("Skeleton");
			skeleton.AddComponent<Animation>();
			hero.skeletonPrefab = Asset(skeleton);
			hero.firePrefab = Prefab("Fire");
		}
		hm.archerPrefab = Asset(archer);
		hm.sorceressPrefab = Asset(sorceress);
	}

	static GameObject Hero(string name, string mesh)
	{
		var go = Obj(name);
		go.AddComponent<CharacterController>();
		go.AddComponent<Animation>();
		Rend(Obj(mesh, go), null);
		Rend(Obj("MinimapPoint", go, new Vector3(0, 5, 0)), null);
		Obj("Shadow", go);
		return go;
	}

	// A HUD point: x and y in screen pixels, depth toward the camera.
	static Vector3 V(float x, float y, float depth = 0) => new Vector3(x, depth, y);

	// A HUD button: a flat clickable box of size pixels at (x, y) on its parent.
	static GameObject Button(string name, GameObject parent, float x, float y, float size, float depth = 0)
	{
		var go = Obj(name, parent, V(x, y, depth));
		go.AddComponent<BoxCollider>().size = new Vector3(size, 2, size);
		Rend(go, null);
		return go;
	}

	static MeshRenderer Rend(GameObject go, Material m)
	{
		var r = go.AddComponent<MeshRenderer>();
		if (m != null) r.material = m;
		return r;
	}

	static Material Mat(string name)
	{
		var m = new Material();
		m.name = name;
		return m;
	}

	static GameObject Sound(string name) => Prefab(name, typeof(AudioSource));
}
