using UnityEngine;

// Plays scenes as the example builds them: a fresh engine, saved data, clicks at an object's screen point.
public static class Play
{
	// Fresh engine and prefs, every scene registered, then `scene` loaded and its first frame run.
	public static void Load(string scene, string gameType = null, int lastScene = -1)
	{
		Scenes.RegisterAll();
		Engine.Reset();
		GoogleGamesBinding.submittedScores.Clear();
		if (gameType != null) PlayerPrefs.SetString("GameType", gameType);
		if (lastScene >= 0) PlayerPrefs.SetInt("lastScene", lastScene);
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	// Mouse down on the object, up the next frame.
	public static void Click(GameObject go)
	{
		var at = Engine.ScreenPointOf(go);
		Engine.SetMouse(at, true);
		Engine.Frame();
		Engine.SetMouse(at, false);
		Engine.Frame();
	}

	public static void Click(string name) => Click(GameObject.Find(name));
}
