using UnityEngine;

[System.Serializable]
public class FightMusicController : MonoBehaviour {
	static FightMusicController instance;
	
	public static FightMusicController sharedInstance() {
		return instance;
	}
	
	public virtual void Awake() {
		instance = this;
	}
	
	// The fight music is the AudioSource on this object; pausing keeps its place.
	public virtual void pauseMusic() {
		audio.Pause();
	}
	
	public virtual void resumeMusic() {
		// Play on a playing source would restart the clip, so only a paused or stopped one is played.
		if(!audio.isPlaying)
			audio.Play();
	}
}
