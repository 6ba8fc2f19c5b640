using UnityEngine;

/// <summary>
/// Base of the wave level descriptors: load() fills one entry per wave.
/// </summary>
[System.Serializable]
public class Descriptor : MonoBehaviour {
    public int[] numberEnemies;
    public EnemyProperty[] enemyProperty;
    
    // load the descriptor of enemies
    public virtual void load(){
    }
}
