/*
 * The Main coroutine keeps the particle emitter off for 0.5 seconds, turns it on for 1 second,
 * then turns it off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Delay : MonoBehaviour
{
	public virtual void Update ()
	{
	}
	
	public virtual IEnumerator Main ()
	{
		particleEmitter.emit=false;
		yield return new WaitForSeconds(0.5f);
		particleEmitter.emit=true;
		yield return new WaitForSeconds(1f);
		particleEmitter.emit=false;
	}
}
