/// <summary>
/// Runs the screen shown after a level. Start reads the kill and gold totals from PlayerPrefs,
/// appends them to the labels and adds a bonus for collected items. It then submits the total
/// through GoogleGamesBinding when it is positive. Every frame, Update checks for a tap or click on
/// the Go, Back or Leaderboard button. Go loads a scene chosen by "lastScene", and Back toggles an
/// alert dialog whose OK opens the main menu and whose Cancel hides it. The static instance is set
/// in Start, so sharedInstance returns null before then.
/// </summary>
[System.Serializable]
public class VictoryScreenController : BaseScript {
    public UnityEngine.TextMesh[] texts;
    public UnityEngine.GameObject btnGo;
    public UnityEngine.GameObject btnBack;
    public UnityEngine.Transform btnLeaderboard;
    public UnityEngine.Camera mainCamera;
    public UnityEngine.GameObject ruby;
    public UnityEngine.GameObject seaWater;
    public UnityEngine.GameObject amber;
    public UnityEngine.GUITexture textureBackground;
    public UnityEngine.GUITexture textureBackgroundLoading;
    public AlertDialog alertDialog;
    [System.NonSerialized]
    private static VictoryScreenController instance;
    /// <summary>
    /// This is static and is reset to zero at the start of each item check, which must run before
    /// the score sum in Start.
    /// </summary>
    [System.NonSerialized]
    private static int itemBonus;
    public VictoryScreenController()
    {
    }
    static VictoryScreenController()
    {
    }
    public override void onAlertDialogOk()
    {
        openMainMenu();
    }
    
    public override void onAlertDialogCancel()
    {
        // The dialog is hidden by moving it to y 9999 rather than disabling it. The show/hide
        // toggle treats only y == -2 as shown.
        UnityEngine.Vector3 position = this.alertDialog.transform.position;
        position.y = 9999;
        this.alertDialog.transform.position = position;
    }
    
    /// <summary>
    /// Each collected item adds 10 points and moves its icon to y = -3.9. The amethyst and jasper
    /// branches move the amber icon, so their own icons never move. The bonus is counted afresh
    /// on each victory screen.
    /// </summary>
    public override void checkRetriavedItems()
    {
        VictoryScreenController.itemBonus = 0;
        if (UnityEngine.PlayerPrefs.GetInt(GameManager.TAG_RUBY) == 1)
        {
            UnityEngine.Vector3 position = this.ruby.transform.position;
            position.y = -3.9f;
            this.ruby.transform.position = position;
            VictoryScreenController.itemBonus = 10;
        }
        if (UnityEngine.PlayerPrefs.GetInt(GameManager.TAG_SEA_WATER) == 1)
        {
            UnityEngine.Vector3 position = this.seaWater.transform.position;
            position.y = -3.9f;
            this.seaWater.transform.position = position;
            VictoryScreenController.itemBonus += 10;
        }
        if (UnityEngine.PlayerPrefs.GetInt(GameManager.TAG_AMBER) == 1)
        {
            UnityEngine.Vector3 position = this.amber.transform.position;
            position.y = -3.9f;
            this.amber.transform.position = position;
            VictoryScreenController.itemBonus += 10;
        }
        if (UnityEngine.PlayerPrefs.GetInt(GameManager.TAG_AMETHYST) == 1)
        {
            UnityEngine.Vector3 position = this.amber.transform.position;
            position.y = -3.9f;
            this.amber.transform.position = position;
            VictoryScreenController.itemBonus += 10;
        }
        if (UnityEngine.PlayerPrefs.GetInt(GameManager.TAG_JASPER) == 1)
        {
            UnityEngine.Vector3 position = this.amber.transform.position;
            position.y = -3.9f;
            this.amber.transform.position = position;
            VictoryScreenController.itemBonus += 10;
        }
    }
    
    public static VictoryScreenController sharedInstance()
    {
        return VictoryScreenController.instance;
    }
    
    public override void Start()
    {
        VictoryScreenController.instance = this;
        // timeScale is global, so any slowdown or pause from the previous scene would otherwise
        // carry over.
        UnityEngine.Time.timeScale = 1f;
        int enemyKilled = UnityEngine.PlayerPrefs.GetInt("enemyKilled");
        // The count is appended to the label already set in the scene, so "Killed" becomes "Killed
        // 7". texts[1] then copies the whole label. texts needs at least four entries.
        this.texts[0].text = this.texts[0].text + " " + enemyKilled;
        this.texts[1].text = this.texts[0].text;
        int goldCollected = UnityEngine.PlayerPrefs.GetInt("goldCollected");
        this.texts[2].text = this.texts[2].text + " " + goldCollected;
        this.texts[3].text = this.texts[2].text;
        this.checkRetriavedItems();
        // For example, 7 kills, 35 gold and two items give 70 + 35 + 20 = 125. A zero total is not
        // submitted.
        int score = enemyKilled * 10 + goldCollected + VictoryScreenController.itemBonus;
        if (0 < score)
        {
            GoogleGamesBinding.DoSubmitScoreImmediate("YOUR_LEADERBOARD_ID", score);
        }
    }
    
    public override void openMainMenu()
    {
        // The normal background is swapped for the loading one, and the camera is turned off
        // before the load starts.
        this.textureBackground.enabled = false;
        this.textureBackgroundLoading.enabled = true;
        this.mainCamera.enabled = false;
        UnityEngine.Application.LoadLevel("MainMenu");
    }
    
    public override void openNextLevelScene()
    {
        this.textureBackground.enabled = false;
        this.textureBackgroundLoading.enabled = true;
        this.mainCamera.enabled = false;
        // GetInt returns 0 when "lastScene" is missing, so a missing key also loads GameScene.
        // Only values above 3 go to SelectGameType.
        if (UnityEngine.PlayerPrefs.GetInt("lastScene") <= 3)
        {
            UnityEngine.Application.LoadLevel("GameScene");
        }
        else
        {
            UnityEngine.Application.LoadLevel("SelectGameType");
        }
    }
    
    public override void showOrHideAlertDialog()
    {
        // The exact comparison works because the dialog is only ever placed at exactly -2. Any
        // other height, including 9999, counts as hidden and leads to showing it.
        if (-2 == this.alertDialog.transform.position.y)
        {
            this.alertDialog.btnCancelClicked();
        }
        else
        {
            UnityEngine.Vector3 position = this.alertDialog.transform.position;
            position.y = -2;
            this.alertDialog.transform.position = position;
        }
    }
    
    public override void onGoClicked()
    {
        // On iPhone and Android every touch is checked. Several fresh touches in one frame can
        // each trigger a button.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            int index = 0;
            UnityEngine.Touch[] touches = UnityEngine.Input.touches;
            for (int count = touches.Length; index < count; index++)
            {
                // Only touches in their first frame count, so a held finger fires once.
                if (UnityEngine.TouchPhase.Began == touches[index].phase)
                {
                    UnityEngine.Ray ray;
                    ray = this.mainCamera.ScreenPointToRay(touches[index].position);
                    UnityEngine.RaycastHit hit;
                    if (UnityEngine.Physics.Raycast(ray.origin, ray.direction, out hit))
                    {
                        // The buttons are tested in the order Go, Back, Leaderboard. The raycast's
                        // nearest hit must be the button's own transform; a hit on a child
                        // collider matches nothing.
                        if (hit.transform.Equals(this.btnGo.transform))
                        {
                            this.openNextLevelScene();
                        }
                        else
                        {
                            if (hit.transform.Equals(this.btnBack.transform))
                            {
                                this.showOrHideAlertDialog();
                            }
                            else
                            {
                                if (hit.transform.Equals(this.btnLeaderboard))
                                {
                                    GoogleGamesBinding.DoShowAllLeaderboards();
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // A click is handled only on the frame the left button goes down, so holding it does
            // not repeat.
            if (!UnityEngine.Input.GetMouseButton(0) || !UnityEngine.Input.GetMouseButtonDown(0))
            {
                return;
            }
            UnityEngine.Ray ray;
            ray = this.mainCamera.ScreenPointToRay(UnityEngine.Input.mousePosition);
            UnityEngine.RaycastHit hit;
            if (UnityEngine.Physics.Raycast(ray.origin, ray.direction, out hit))
            {
                if (hit.transform.Equals(this.btnGo.transform))
                {
                    this.openNextLevelScene();
                }
                else
                {
                    if (hit.transform.Equals(this.btnBack.transform))
                    {
                        this.showOrHideAlertDialog();
                    }
                    else
                    {
                        if (hit.transform.Equals(this.btnLeaderboard))
                        {
                            GoogleGamesBinding.DoShowAllLeaderboards();
                        }
                    }
                }
            }
        }
        return;
    }
    
    public override void Update()
    {
        // Input is polled here every frame.
        this.onGoClicked();
        return;
    }
    
}
