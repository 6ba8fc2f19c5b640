/*
 * Holds one enemy group's settings: type is matched against the codes below in
 * EnemyManager.releaseEnemies, and power and speed are copied onto each enemy it releases.
 */
using UnityEngine;

[System.Serializable]
public class EnemyProperty : MonoBehaviour
{
	[System.NonSerialized]
	public static int WHITE_NINJA = 1;
	[System.NonSerialized]
	public static int RED_NINJA = 2;
	[System.NonSerialized]
	public static int BLACK_NINJA = 3;
	[System.NonSerialized]
	public static int BIG_MUSTACHE = 4;
	[System.NonSerialized]
	public static int WITCH = 5;
	[System.NonSerialized]
	public static int BAD_GIRL = 6;
	[System.NonSerialized]
	public static int BIG_BOSS_BIG_MUSTACHE = 7;
	[System.NonSerialized]
	public static int BIG_BOSS_BAD_GIRL = 8;
	[System.NonSerialized]
	public static int BIG_BOSS_UGLY_GUY = 9;
	
	public int type;
	
	public int power;
	
	public int speed;
}
