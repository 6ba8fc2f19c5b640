/*
 * Waits one second, then loops the object's scale toward 1, 1, 0.7 and back over 30 seconds.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class AnimateBackground : MonoBehaviour 
{
	public IEnumerator Start () 
	{
		yield return new WaitForSeconds( 1 );
	iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 0.7f, "time", 30, "looptype", "pingPong", "easeType", iTween.EaseType.linear));
	}
}
