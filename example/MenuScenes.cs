/*
 * Register ties four menu-scene names to builders. Each builder places a camera and its scene's
 * controller component, then fills the controller's fields with the objects it creates. MainMenu
 * builds its options through Option, which gives each box a MenuOption pointing back at the menu
 * and a text label. SelectGameType builds three mode boxes through Mode, each with a leaderboard
 * box under it that is handed back through an out parameter. Credits and the loading scene place
 * only a camera, a background or text, and their controller.
 */
using UnityEngine;
using static Kit;

// Builders for the menu scenes: MainMenu, SelectGameType, Credits and the loading scene.
public static class MenuScenes
{
	public static void Register()
	{
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene("SelectGameType", SelectGameType);
		Engine.RegisterScene("Credits", Credits);
		Engine.RegisterScene("LoadingNextScene", Loading);
	}

	// Camera at the origin looking down -x: screen right is +z, so the options sit at x -10 and
	// slide in and out along y and z as MenuController tweens them.
	static void MainMenu()
	{
		var cam = Cam("Main Camera", Vector3.zero, new Vector3(0, -90, 0));
		var menu = Comp<MenuController>("MenuController");
		menu.textureBackground = Gui("Background", true);
		menu.textureBackgroundLoading = Gui("BackgroundLoading", false);
		menu.soundPrefab = Prefab("Sound", typeof(AudioSource));
		menu.soundClickPrefab = Prefab("SoundClick", typeof(AudioSource));
		menu.title = Obj("Title", null, new Vector3(20, 3, -3));
		Text("Label", menu.title, Vector3.zero, "Title");
		menu.newGame = Option(menu, "newGame", "tagNewGame", new Vector3(-10, -8, 0), "New Game");
		// continueGame and continueGameDisabled share one position; the disabled copy gets no tag.
		menu.continueGame = Option(menu, "continueGame", "tagContinue", new Vector3(-10, -2, -22), "Continue");
		menu.continueGameDisabled = Option(menu, "continueGameDisabled", null, new Vector3(-10, -2, -22), "Continue");
		menu.credits = Option(menu, "credits", "tagCredits", new Vector3(-10, -1, 0), "Credits");
		menu.moreGames = Option(menu, "moreGames", "tagMoreGames", new Vector3(-10, -2.3f, 32), "More Games");
		// The dialog waits at y 9999, out of the camera's view. The two extra offsets differ only
		// in z, this camera's horizontal screen axis.
		menu.alertDialog = Dialog(menu, cam, new Vector3(-5, 9999, 0), new Vector3(0, -1, -1.5f), new Vector3(0, -1, 1.5f));
	}

	static MenuOption Option(MenuController menu, string name, string tag, Vector3 pos, string label)
	{
		var go = Box(name, null, pos, tag);
		var option = go.AddComponent<MenuOption>();
		// Only the label's MeshRenderer is kept on the option, not the TextMesh.
		option.label = Text("Label", go, Vector3.zero, label).GetComponent<MeshRenderer>();
		option.menuController = menu;
		return option;
	}

	// Camera at z -20 looking down +z; the three modes side by side, the centre one (index 1) selected.
	static void SelectGameType()
	{
		var cam = Cam("Main Camera", new Vector3(0, 0, -20), Vector3.zero);
		var sel = Comp<SelectGameTypeController>("SelectGameTypeController");
		// Both camera fields point to the same camera.
		sel.menuCamera = sel.mainCamera = cam;
		sel.minimumVariation = 30;
		sel.soundSwipePrefab = Prefab("SoundSwipe", typeof(AudioSource));
		sel.soundClickPrefab = Prefab("SoundClick", typeof(AudioSource));
		sel.textureBackground = Gui("Background", true);
		sel.textureBackgroundLoading = Gui("BackgroundLoading", false);
		// The array order gives TimeBased index 0, Waves index 1 and NeverEnd index 2. Each out
		// argument writes one leaderboard field directly, so TimeBased's box lands in
		// buttonLeaderboard02.
		sel.gameTypeOptionList = new[] {
			Mode("TimeBased", "tagTimeBased", -5, "Time Based", "Leaderboard02", out sel.buttonLeaderboard02),
			Mode("WaveBased", "tagWaveBased", 0, "Waves", "Leaderboard01", out sel.buttonLeaderboard01),
			Mode("NeverEnd", "tagNeverEnd", 5, "Never End", "Leaderboard03", out sel.buttonLeaderboard03) };
		sel.btnGo = Box("btnGo", null, new Vector3(4, -3.5f, 0), "tagBtnGo");
		sel.btnBack = Box("btnBack", null, new Vector3(-4, -3.5f, 0), "tagBtnBack");
	}

	static GameTypeOption Mode(string name, string tag, float x, string label, string board, out Transform leaderboard)
	{
		var go = Box(name, null, new Vector3(x, 0, 0), tag, 2);
		Text("Label", go, Vector3.zero, label);
		// The leaderboard box is a child of the mode, 1.6 below it and 0.5 nearer the camera at z
		// -20.
		leaderboard = Box(board, go, new Vector3(0, -1.6f, -0.5f), null, 0.6f).transform;
		return go.AddComponent<GameTypeOption>();
	}

	static void Credits()
	{
		Cam("Main Camera", new Vector3(0, 0, -10), Vector3.zero);
		var credits = Comp<CreditsController>("CreditsController");
		credits.soundClickPrefab = Prefab("SoundClick", typeof(AudioSource));
		credits.btnBack = Box("btnBack", null, new Vector3(-4, -3.5f, 0)).transform;
		Text("CreditsText", null, new Vector3(0, 1, 0), "Credits");
	}

	// Shown while LoadingNextScene loads the scene named by the "NextScene" pref.
	static void Loading()
	{
		Cam("Main Camera", new Vector3(0, 0, -10), Vector3.zero);
		Gui("BackgroundLoading", true);
		Comp<LoadingNextScene>("LoadingNextScene");
	}
}
