/*
 * The Main coroutine lets the particle emitter emit for 3 seconds, then stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EmitStopLate : MonoBehaviour
{
	public virtual void Update ()
	{
	}
	
	public virtual IEnumerator Main ()
	{
		particleEmitter.emit=true;
		yield return new WaitForSeconds(3);
		particleEmitter.emit=false;
	}
}
