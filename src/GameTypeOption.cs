using UnityEngine;

/// <summary>
/// Base for a mode option; its tag names the mode.
/// </summary>
public class GameTypeOption : MonoBehaviour {
	
	// Use this for initialization
	public virtual void Start () {}
	
	// Update is called once per frame
	public virtual void Update () {}
}
