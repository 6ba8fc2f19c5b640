/*
 * Register ties four end-screen names to builders. Each builder first calls Screen, which creates
 * the camera, buttons and backgrounds and leaves them in the shared static fields. The builder
 * then copies those fields onto the controller that Screen returned, and adds its rows of score
 * texts and an alert dialog. Victory also creates three gem objects and a confirmation component.
 */
using UnityEngine;
using static Kit;

// Builders for the screens GameManager loads when a level ends.
public static class EndScenes
{
	public static void Register()
	{
		Engine.RegisterScene("VictoryScreen", Victory);
		Engine.RegisterScene("LostScreen", Lost);
		Engine.RegisterScene("NeverEndEndController", NeverEnd);
		Engine.RegisterScene("TimeBasedEndController", TimeBased);
	}

	/// <summary>
	/// Shared by all builders, these hold the parts of the screen built last. Every Screen call
	/// overwrites them, and each builder reads them only right after that call.
	/// </summary>
	static Camera cam;
	static GameObject go, back;
	static Transform board;
	static GUITexture bg, loading;

	// The parts every end screen has: camera, Go / Back / Leaderboard buttons, backgrounds.
	static T Screen<T>(string name, bool leaderboard = true) where T : BaseScript
	{
		cam = Cam("Main Camera", new Vector3(0, 0, -10), Vector3.zero);
		go = Box("btnGo", null, new Vector3(4, -3, 0));
		back = Box("btnBack", null, new Vector3(-4, -3, 0));
		// Without a leaderboard the field is set to null; Lost passes false and never reads it.
		board = leaderboard ? Box("btnLeaderboard", null, new Vector3(0, -3, 0)).transform : null;
		bg = Gui("Background", true);
		loading = Gui("BackgroundLoading", false);
		return Comp<T>(name);
	}

	static AlertDialog Dialog(BaseScript owner)
	{
		// The dialog starts at y 9999, well outside the view of the camera that Screen places at z
		// -10.
		return Kit.Dialog(owner, cam, new Vector3(0, 9999, -2), new Vector3(1.5f, -1, 0), new Vector3(-1.5f, -1, 0));
	}

	// Each "Name=Label" gives a text and its shadow (the scripts copy each even text into the next).
	static TextMesh[] Texts(params string[] rows)
	{
		// Two slots per row. For "Killed=…" and "Gold=…", text 0 and its shadow sit at y 3, and
		// text 2 and its shadow at y 1.5, with each shadow 0.05 right, 0.05 down and 0.1 further
		// back. Every row needs an '='; "Best=" gives an empty label.
		var texts = new TextMesh[rows.Length * 2];
		for (int i = 0; i < rows.Length; i++) {
			var parts = rows[i].Split('=');
			var pos = new Vector3(0, 3 - 1.5f * i, 0);
			texts[2 * i] = Text(parts[0], null, pos, parts[1]);
			texts[2 * i + 1] = Text(parts[0] + "Shadow", null, pos + new Vector3(0.05f, -0.05f, 0.1f), parts[1]);
		}
		return texts;
	}

	static void Victory()
	{
		var c = Screen<VictoryScreenController>("VictoryScreenController");
		c.mainCamera = cam; c.btnGo = go; c.btnBack = back; c.btnLeaderboard = board;
		c.textureBackground = bg; c.textureBackgroundLoading = loading;
		c.texts = Texts("Killed=Enemies killed:", "Gold=Gold collected:");
		c.ruby = Obj("ruby", null, new Vector3(-1.5f, -20, 0));
		c.seaWater = Obj("seaWater", null, new Vector3(0, -20, 0));
		c.amber = Obj("amber", null, new Vector3(1.5f, -20, 0));
		c.alertDialog = Dialog(c);
		var confirm = Comp<ConfirmationDialogVictoryScreen>("ConfirmationDialog");
		confirm.nextScene = "MainMenu";
		confirm.message = "Back to the main menu?";
		confirm.fontColor = Color.white;
	}

	static void Lost()
	{
		var c = Screen<LostScreenController>("LostScreenController", false);
		c.mainCamera = cam; c.btnGo = go; c.btnBack = back;
		c.textureBackground = bg; c.textureBackgroundLoading = loading;
		c.texts = Texts("Killed=Enemies killed:");
		c.alertDialog = Dialog(c);
	}

	static void NeverEnd()
	{
		var c = Screen<NeverEndEndController>("NeverEndEndController");
		c.mainCamera = cam; c.btnGo = go; c.btnBack = back; c.btnLeaderboard = board;
		c.textureBackground = bg; c.textureBackgroundLoading = loading;
		c.texts = Texts("Waves=Waves:", "Killed=Enemies killed:", "Best=");
		c.alertDialog = Dialog(c);
	}

	static void TimeBased()
	{
		var c = Screen<TimeBasedEndController>("TimeBasedEndController");
		c.mainCamera = cam; c.btnGo = go; c.btnBack = back; c.btnLeaderboard = board;
		c.textureBackground = bg; c.textureBackgroundLoading = loading;
		c.texts = Texts("Time=Time:", "Lost=Lost:", "Killed=Enemies killed:", "Best=");
		c.alertDialog = Dialog(c);
	}
}
