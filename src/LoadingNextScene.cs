/*
 * Loads the scene named by the stored NextScene preference on start.
 */
using UnityEngine;
[System.Serializable]
public class LoadingNextScene : MonoBehaviour 
{
	public void  Start()
	{
		Application.LoadLevel(PlayerPrefs.GetString("NextScene"));
	}
}
