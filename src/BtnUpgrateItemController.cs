/// <summary>
/// Shows or hides the assigned upgrade button by the flag passed to unlock; the level and price
/// text fields are not touched here.
/// </summary>
[System.Serializable]
public class BtnUpgrateItemController : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject btnUpgradeItem;
    public UnityEngine.TextMesh txtItemLevel;
    public UnityEngine.TextMesh txtItemPrice;
    public BtnUpgrateItemController()
    {
    }
    public virtual void unlock(bool unlock)
    {
        if (unlock)
        {
            this.btnUpgradeItem.SetActive(true);
        }
        else
        {
            this.btnUpgradeItem.SetActive(false);
        }
    }
    
    public virtual void Main()
    {
        return;
    }
    
}
