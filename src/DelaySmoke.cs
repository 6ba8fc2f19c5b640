/*
 * The Main coroutine holds the particle emitter off for 1.05 seconds, lets it emit for 0.7
 * seconds, then stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DelaySmoke : MonoBehaviour
{
	public virtual void Update ()
	{
	}
	
	public virtual IEnumerator Main ()
	{
		particleEmitter.emit = false;
		yield return new WaitForSeconds(1.05f);
		particleEmitter.emit = true;
		yield return new WaitForSeconds(0.7f);
		particleEmitter.emit = false;
	}
}
