/*
 * Shows a confirmation message on two text meshes and slides the panel along z using a small state
 * machine driven by OnGUI. Awake stores the most recently awakened panel in a static field, which
 * sharedInstance returns. showPurchaseConfirmatinWithString starts the show phase. Each later
 * OnGUI call adds variationY to countY and copies it into z until the panel returns to idle.
 */
using System;
using UnityEngine;

[Serializable]
public class PurchaseConfirmationPanel : MonoBehaviour
{
    [Serializable]
    public enum ConfirmationPanelStatus
    {
        idle,
        show,
        hide
    }

    public TextMesh textConfirmationText;
    public TextMesh textConfirmationTextBackground;

    [NonSerialized]
    private static PurchaseConfirmationPanel instance;
    [NonSerialized]
    private static float variationYStep = 5;
    /// <summary>
    /// Per-call change to countY: negative while showing, positive while hiding.
    /// </summary>
    private float variationY;
    private float countY;
    private PurchaseConfirmationPanel.ConfirmationPanelStatus status = PurchaseConfirmationPanel.ConfirmationPanelStatus.idle;

    public virtual void Awake()
    {
        instance = this;
    }

    public static PurchaseConfirmationPanel sharedInstance()
    {
        return instance;
    }

    public virtual void showPurchaseConfirmatinWithString(string confirmationMessage)
    {
        // Writes through the static instance, so some panel's Awake must have run before this
        // call.
        instance.textConfirmationText.text = confirmationMessage;
        instance.textConfirmationTextBackground.text = instance.textConfirmationText.text;
        status = PurchaseConfirmationPanel.ConfirmationPanelStatus.show;
        variationY = -variationYStep;
        countY = 50;
        // Puts the panel at z = 50, the same value countY starts from.
        this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, countY);
    }

    public virtual void OnGUI()
    {
        if (status != PurchaseConfirmationPanel.ConfirmationPanelStatus.idle)
        {
            countY += variationY;    
            // Trace: z starts at 50 and drops by 5 per call until it reaches -100. After that this
            // test fails, and countY keeps falling without moving the panel.
            if(status == PurchaseConfirmationPanel.ConfirmationPanelStatus.show && this.gameObject.transform.position.z > -100)
            {
	            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, countY);
                return;
            }
            // The panel holds at -100 until countY passes -235, about 28 more calls. Then it
            // reverses, starting again from -100.
            if (status == PurchaseConfirmationPanel.ConfirmationPanelStatus.show && countY < -235)
            {
                status = PurchaseConfirmationPanel.ConfirmationPanelStatus.hide;
                variationY = variationYStep;
                countY = -100;
            }
            else
            {
                if (status == PurchaseConfirmationPanel.ConfirmationPanelStatus.hide && this.gameObject.transform.position.z < 50)
                {
                    this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, countY);
                    return;
                }
                // This is reached one call after z gets back to 50, when countY becomes 55.
                if (status == PurchaseConfirmationPanel.ConfirmationPanelStatus.hide && countY > 50)
                {   
	                status = PurchaseConfirmationPanel.ConfirmationPanelStatus.idle;
                }
            }
        }
    }
}
