using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The store panel: slides in and out, and sells gold, extra bombs and more heroes through the
/// billing service. Nothing is granted unless billing answers that the purchase was paid.
/// </summary>
[Serializable]
public class ShoppingController : MonoBehaviour
{
    [NonSerialized]
    public static int GOLD_PACK = 1000;
    [NonSerialized]
    public static int EXTRA_BOMBS_PACK = 10;
    [NonSerialized]
    public static int MAX_HEROES = 5;
    [NonSerialized]
    public static string PRODUCT_GOLD_PACK = "gold_pack_1000";
    [NonSerialized]
    public static string PRODUCT_EXTRA_BOMBS = "extra_bombs_10";
    [NonSerialized]
    public static string PRODUCT_MORE_HEROES = "more_heroes";

    public GameObject btnGoldPack;
    public GameObject btnExtraBombs;
    public GameObject btnMoreHeroes;
    public GameObject btnClose;

    [NonSerialized]
    private static ShoppingController instance;
    private bool shown;

    public virtual void Awake()
    {
        instance = this;
    }

    public static ShoppingController sharedInstance()
    {
        return instance;
    }

    /// <summary>
    /// Slides the panel to local y 0; it waits hidden at y 9999 like the dialogs.
    /// </summary>
    public virtual IEnumerator show()
    {
        shown = true;
        iTween.MoveTo(gameObject, new Hashtable { {"y", 0}, {"islocal", true}, {"time", 0.3f} });
        yield return null;
    }

    public virtual IEnumerator hide()
    {
        // Every resume asks for a hide, so a closed shop stays as it is.
        if (shown)
        {
            shown = false;
            iTween.MoveTo(gameObject, new Hashtable { {"y", 9999}, {"islocal", true}, {"time", 0.3f} });
        }
        yield return null;
    }

    public virtual void checkItemClick(RaycastHit raycastHit)
    {
        if (!shown)
            return;
        if (raycastHit.transform.Equals(btnGoldPack.transform))
        {
            if (InAppBillingManager.purchase(PRODUCT_GOLD_PACK))
            {
                PlayerPrefs.SetInt(InAppBillingManager.GOLD_PORCHASED_KEY, PlayerPrefs.GetInt(InAppBillingManager.GOLD_PORCHASED_KEY) + GOLD_PACK);
                GameManager.sharedInstance().goldPurchased += GOLD_PACK;
                GameManager.sharedInstance().updateCoinCount(0);
                PurchaseConfirmationPanel.sharedInstance().showPurchaseConfirmatinWithString(GOLD_PACK + " gold added");
            }
        }
        else if (raycastHit.transform.Equals(btnExtraBombs.transform))
        {
            if (InAppBillingManager.purchase(PRODUCT_EXTRA_BOMBS))
            {
                PlayerPrefs.SetInt(ItemsController.EXTRA_BOMBS, PlayerPrefs.GetInt(ItemsController.EXTRA_BOMBS) + EXTRA_BOMBS_PACK);
                GameManager.getItemsController().refreshExtraBombs();
                PurchaseConfirmationPanel.sharedInstance().showPurchaseConfirmatinWithString(EXTRA_BOMBS_PACK + " extra bombs added");
            }
        }
        // The heroes are pooled five of each, so the caps are not sold past that.
        else if (raycastHit.transform.Equals(btnMoreHeroes.transform) &&
                 (getHeroesCap("maxArcherNumber") < MAX_HEROES || getHeroesCap("maxSorceressNumber") < MAX_HEROES))
        {
            if (InAppBillingManager.purchase(PRODUCT_MORE_HEROES))
            {
                PlayerPrefs.SetInt("maxArcherNumber", Mathf.Min(getHeroesCap("maxArcherNumber") + 1, MAX_HEROES));
                PlayerPrefs.SetInt("maxSorceressNumber", Mathf.Min(getHeroesCap("maxSorceressNumber") + 1, MAX_HEROES));
                GameManager.getItemsController().updateHerosMaxNumber();
                PurchaseConfirmationPanel.sharedInstance().showPurchaseConfirmatinWithString("More heroes: up to " + getHeroesCap("maxArcherNumber"));
            }
        }
        else if (raycastHit.transform.Equals(btnClose.transform))
        {
            StartCoroutine(hide());
        }
    }

    // The cap as ItemsController reads it: a missing key (0) means the default of 3.
    private int getHeroesCap(string key)
    {
        return PlayerPrefs.GetInt(key) > 0 ? PlayerPrefs.GetInt(key) : 3;
    }
}
