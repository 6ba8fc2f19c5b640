[System.Serializable]
public class CustomLookAt : UnityEngine.MonoBehaviour {
    public UnityEngine.Transform target;
    public float speed;
    private UnityEngine.Vector3 lookAtTarget;
    public CustomLookAt()
    {
        this.speed = 0.5f;
    }
    public virtual void FixedUpdate()
    {
        if (null != this.target)
        {
            UnityEngine.Vector3 position = this.target.position;
            // Eases the look point toward the target at speed * deltaTime per step.
            this.lookAtTarget = UnityEngine.Vector3.Lerp(this.lookAtTarget, position, UnityEngine.Time.deltaTime * this.speed);
            // x and z take the target's own, so the object faces it at once and only the height eases.
            this.lookAtTarget.x = position.x;
            this.lookAtTarget.z = position.z;
            this.transform.LookAt(this.lookAtTarget);
            return;
        }
        return;
    }
    
    public virtual void Main()
    {
        return;
    }
    
}
