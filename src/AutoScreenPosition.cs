/// <summary>
/// Stretches the object's local x once at start by how far the screen's width-to-height ratio
/// differs from 1.5; y and z keep their values.
/// </summary>
[System.Serializable]
public class AutoScreenPosition : UnityEngine.MonoBehaviour {
    [System.NonSerialized]
    private static float SCREEN_REFERENCE = 1.5f;
    public AutoScreenPosition()
    {
    }
    public virtual void Start()
    {
        float screenWidth = UnityEngine.Screen.width;
        float screenHeight = UnityEngine.Screen.height;
        float aspectRatio = screenWidth / screenHeight;
        // On a 1920×1080 screen the ratio is about 1.78, so scale is about 1.19 and an x of 2
        // becomes about 2.37.
        float scale = aspectRatio / AutoScreenPosition.SCREEN_REFERENCE;
        this.transform.localPosition = new UnityEngine.Vector3(this.transform.localPosition.x * scale, this.transform.localPosition.y, this.transform.localPosition.z);
        return;
    }
    
    public virtual void Main()
    {
        return;
    }
    
}
