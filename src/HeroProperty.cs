/*
 * A data component holding a type code (the ARCHER or SORCERESS constant), a power value and a
 * speed value.
 */
using UnityEngine;

public class HeroProperty
	: MonoBehaviour {
	
	[System.NonSerialized]
	public static int ARCHER = 1;
	[System.NonSerialized]
	public static int SORCERESS = 2;
	
	public int type;
	public int power;
	public int speed;
}
