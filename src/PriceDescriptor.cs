using UnityEngine;

/// <summary>
/// Upgrade prices by level index 0 to 9 (ItemsController.getPriceIndex); buying level n costs
/// entry n.
/// </summary>
[System.Serializable]
public class PriceDescriptor : MonoBehaviour {
    public int[] swordUpgradePrice;
    public int[] bombUpgradePrice;
    public int[] archerUpgradePrice;
    public int[] sorceressUpgradePrice;
    
    public PriceDescriptor(){
        swordUpgradePrice = new int[] {50, 100, 150, 200, 300, 400, 500, 650, 800, 1000};
        bombUpgradePrice = new int[] {75, 150, 225, 300, 400, 500, 650, 800, 1000, 1200};
        archerUpgradePrice = new int[] {125, 250, 375, 500, 650, 800, 1000, 1200, 1450, 1700};
        sorceressUpgradePrice = new int[] {125, 250, 375, 500, 650, 800, 1000, 1200, 1450, 1700};
    }
}
