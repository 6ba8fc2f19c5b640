/*
 * Opens the shop in a level-1 wave game and buys a gold pack twice. With billing answering unpaid,
 * the product request is recorded but no gold is saved, the counter stays at 000000 and the
 * confirmation panel stays at its resting z of 50. With billing answering paid, 1000 bought gold
 * is saved, shown and counted, and the panel gets its text and starts to move.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Each click is followed by half a second so slides finish before the next assertion.
    /// </summary>
    static void Click(GameObject go)
    {
        Play.Click(go);
        Engine.RunSeconds(0.5f);
    }

    [Fact]
    public void ShopSellsOnlyPaidPurchases()
    {
        Play.Load("GameScene", "tagWaveBased", 1);
        var gm = GameManager.sharedInstance();
        var shop = ShoppingController.sharedInstance();
        var confirmation = PurchaseConfirmationPanel.sharedInstance();
        Assert.Equal(9999f, shop.transform.localPosition.y);

        Click(gm.btnOpenShopping);
        Assert.Equal(0f, shop.transform.localPosition.y);

        // Billing answers unpaid: the request is made, nothing is granted.
        InAppBillingManager.requests.Clear();
        Click(shop.btnGoldPack);
        // The product id is recorded even though nothing is granted.
        Assert.Equal(new[] { "gold_pack_1000" }, InAppBillingManager.requests);
        Assert.Equal(0, PlayerPrefs.GetInt(InAppBillingManager.GOLD_PORCHASED_KEY));
        Assert.Equal("000000", gm.textCoinCount.text);
        Assert.Equal(50f, confirmation.transform.position.z);

        InAppBillingManager.answersPaid = true;
        // answersPaid is static, so the finally resets it even if the click throws; otherwise
        // later purchases would be paid too.
        try
        {
            Click(shop.btnGoldPack);
        }
        finally
        {
            InAppBillingManager.answersPaid = false;
        }
        Assert.Equal(1000, PlayerPrefs.GetInt(InAppBillingManager.GOLD_PORCHASED_KEY));
        Assert.Equal("001000", gm.textCoinCount.text);
        Assert.Equal(1000, gm.getGoldCount());
        Assert.Equal("1000 gold added", confirmation.textConfirmationText.text);
        // The panel has left z 50, so its slide has begun.
        Assert.True(confirmation.transform.position.z < 50);

        Click(shop.btnClose);
        Assert.Equal(9999f, shop.transform.localPosition.y);
    }
}
