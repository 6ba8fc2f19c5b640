/// <summary>
/// Spins the coin by a fixed amount on all three axes each fixed step. It also lifts the coin 0.06
/// per step until it is 1.5 above spawnPoint's height.
/// </summary>
[System.Serializable]
public class CoinController : UnityEngine.MonoBehaviour {
    public float rotateSpeedX;
    public float rotateSpeedY;
    public float rotateSpeedZ;
    public UnityEngine.Vector3 spawnPoint;
    public CoinController()
    {
        this.rotateSpeedX = 0.5f;
        this.rotateSpeedY = 0.5f;
        this.rotateSpeedZ = 0.5f;
    }
    public virtual void FixedUpdate()
    {
        this.transform.Rotate(1 * this.rotateSpeedX, 1 * this.rotateSpeedY, 1 * this.rotateSpeedZ);
        // Starting at spawnPoint's height, the lift takes 1.5 / 0.06 = 25 steps. If spawnPoint is
        // never set it stays at zero, so the coin rises to y 1.5.
        if (this.transform.position.y < this.spawnPoint.y + 1.5f)
        {
            this.transform.position = this.transform.position + new UnityEngine.Vector3(0, 0.06f, 0);
            return;
        }
        return;
    }
    
    public virtual void Main()
    {
        return;
    }
    
}
