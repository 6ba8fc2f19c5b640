/// <summary>
/// Each fixed step eases the camera toward a point above its target and turns it to face the
/// target. A static flag on TutorialController chooses which side of the target the camera sits on.
/// </summary>
[System.Serializable]
public class CameraController : UnityEngine.MonoBehaviour {
    public UnityEngine.Transform target;
    public float relativeHeight;
    public float zDistance;
    public float dampSpeed;
    public CameraController()
    {
        this.relativeHeight = 10f;
        this.zDistance = 5f;
        this.dampSpeed = 2;
    }
    public virtual void FixedUpdate()
    {
        UnityEngine.Vector3 targetPosition;
        targetPosition = default(UnityEngine.Vector3);
        if (TutorialController.isCameraReversed)
        {
            // In the reversed view the camera sits zDistance ahead on +z and 2 units to the left,
            // so it looks back toward -z.
            targetPosition = this.target.position + new UnityEngine.Vector3(-2, this.relativeHeight, this.zDistance);
            // The blend factor is deltaTime times dampSpeed. At a 0.02 step with the default 2,
            // the camera closes 4% of the gap each step, so it trails the target instead of
            // snapping to it.
            this.transform.position = UnityEngine.Vector3.Lerp(this.transform.position, targetPosition, UnityEngine.Time.deltaTime * this.dampSpeed);
            this.transform.LookAt(this.target);
            return;
        }
        // In the normal view the camera sits relativeHeight above the target and zDistance behind
        // it on -z.
        targetPosition = this.target.position + new UnityEngine.Vector3(0, this.relativeHeight, -this.zDistance);
        this.transform.position = UnityEngine.Vector3.Lerp(this.transform.position, targetPosition, UnityEngine.Time.deltaTime * this.dampSpeed);
        this.transform.LookAt(this.target);
        return;
    }
    
    public virtual void Main()
    {
        return;
    }
    
}
