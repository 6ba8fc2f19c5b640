/// <summary>
/// Keeps a rolling text log on screen. Awake stores the instance, and the static print writes a
/// message into the next slot of log, scrolling older entries up once the log is full. It then
/// rebuilds debugText from every slot. print needs Awake to have run and a non-empty log.
/// </summary>
[System.Serializable]
public class DebugController : UnityEngine.MonoBehaviour {
    public UnityEngine.GUIText debugText;
    public string[] log;
    private int logIndex;
    [System.NonSerialized]
    private static DebugController instance;
    public DebugController()
    {
    }
    public virtual void Awake()
    {
        DebugController.instance = this;
    }
    
    public static void print(string debugMessage)
    {
        // When full, the index drops to the last slot and every entry moves up one, dropping
        // log[0]. A length-3 log holding A, B, C becomes B, C, D after printing D.
        if (DebugController.instance.logIndex >= DebugController.instance.log.Length)
        {
            DebugController.instance.logIndex = DebugController.instance.log.Length - 1;
            for (int i = 1; i < DebugController.instance.log.Length; i++)
            {
                DebugController.instance.log[i - 1] = DebugController.instance.log[i];
            }
        }
        DebugController.instance.log[DebugController.instance.logIndex] = debugMessage;
        DebugController.instance.logIndex = DebugController.instance.logIndex + 1;
        DebugController.instance.debugText.text = string.Empty;
        // Slots not yet written add empty lines, so the text always has one line per slot.
        for (int j = 0; j < DebugController.instance.log.Length; j++)
        {
            DebugController.instance.debugText.text = DebugController.instance.debugText.text + (DebugController.instance.log[j] + "\n");
        }
        return;
    }
    
    public virtual void Main()
    {
        return;
    }
    
}
