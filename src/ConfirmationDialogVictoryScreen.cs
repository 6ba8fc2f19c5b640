/*
 * Draws a centered IMGUI message with two buttons while showConfirmation is set. show() sets that
 * flag, and OnGUI draws the dialog each GUI pass until a button clears it. The left button only
 * hides the dialog. The right button also calls
 * VictoryScreenController.sharedInstance().openMainMenu(). Start stores this component in a static
 * field, so sharedInstance() returns null until Start has run.
 */
using UnityEngine;

[System.Serializable]
public class ConfirmationDialogVictoryScreen : MonoBehaviour {
	
	//dialog
	public Font font;	
	public Color fontColor;
	public string nextScene;
	public string message = "Type your message";
	public string rightButtonText = "Yes";
	public string leftButtonText = "No";
	public bool confirmation = true;
	public int labelWidth = 150;
	public int labelnHeight = 100;
	public int buttonWidth = 80;
	public int buttonHeight = 40;
	
	bool clicked;
	bool showConfirmation;
	GUIStyle textStyle;
	GUIStyle btnStyle;
	
	//share instance
	static ConfirmationDialogVictoryScreen instance;
	
	public virtual void Start(){
		instance = this;
	}
	
	public static ConfirmationDialogVictoryScreen sharedInstance() {
		return instance;
	}
	
	public virtual void confirmationDialog(){
		//design	
		int labelXPos = (Screen.width - labelWidth)/2;		
		// Subtracts 52 from the screen height before centering. For a screen 800 high and
		// labelnHeight 100, this gives (800 - 52 - 100) / 2 = 324.
		int labelYPos =  ((Screen.height - 52) - labelnHeight)/2;

		GUI.Label(new Rect( labelXPos , labelYPos, labelWidth, labelnHeight), message, textStyle);
		
		//function;		
		if (GUI.Button(new Rect(labelXPos, labelYPos + labelnHeight + 5, buttonWidth, buttonHeight), leftButtonText, btnStyle)) {
			showConfirmation = false;
		}
		
		// Aligns the right button with the label's right edge. With the defaults, labelWidth 150
		// and buttonWidth 80, it starts 70 pixels right of the left button, and both sit 5 pixels
		// below the label.
		if (GUI.Button(new Rect(labelXPos + labelWidth - buttonWidth, labelYPos + labelnHeight + 5 , buttonWidth, buttonHeight), rightButtonText, btnStyle)) {
			showConfirmation = false;
			clicked = false;
			VictoryScreenController.sharedInstance().openMainMenu();		
		}
	}
	
	/// <summary>
	/// Runs from OnGUI because GUI.skin may only be read during a GUI pass. Both styles are set
	/// together, so checking textStyle alone decides whether they still need building.
	/// </summary>
	public virtual void startStyle() {		
		if(textStyle == null) {
			textStyle = GUI.skin.GetStyle("TextArea");
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.font = font;
			textStyle.normal.textColor = fontColor;
			
			btnStyle = GUI.skin.GetStyle("TextArea");
			btnStyle.alignment = TextAnchor.MiddleCenter;
			btnStyle.font = font;
			btnStyle.normal.textColor = fontColor;
		}
	}
	
	public virtual void show() {
		showConfirmation = true;
	}
	
	public virtual void OnGUI (){
		startStyle();
		
		if(showConfirmation)
			confirmationDialog();
	}
	
	public virtual void Main () {}
}
