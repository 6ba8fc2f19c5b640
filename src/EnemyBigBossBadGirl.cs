/*
 * Declares a big-boss type that takes all its behaviour from EnemyBadGirl, adding nothing.
 */
using UnityEngine;

[System.Serializable]
public class EnemyBigBossBadGirl : EnemyBadGirl
{
}
