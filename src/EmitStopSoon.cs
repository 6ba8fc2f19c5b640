/*
 * The Main coroutine lets the particle emitter emit for 1 second, then stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EmitStopSoon : MonoBehaviour
{
	public virtual void Update ()
	{
	}
	
	public virtual IEnumerator Main ()
	{
		particleEmitter.emit=true;
		yield return new WaitForSeconds(1);
		particleEmitter.emit=false;
	}
}
