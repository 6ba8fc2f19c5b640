/*
 * The Main coroutine lets the particle emitter emit for 2 seconds, then stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EmitStop : MonoBehaviour
{
	public virtual void Update ()
	{
	}
	
	public virtual IEnumerator Main ()
	{
		particleEmitter.emit=true;
		yield return new WaitForSeconds(2);
		particleEmitter.emit=false;
	}
}
