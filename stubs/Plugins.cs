// Stand-ins for the game's third-party plugins (camera follow, lightning bolt effect, leaderboard service,
// ads, publisher links, in-app billing). Not the real plugins: no service is contacted and nothing is shown.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Camera follower: while enabled, eases its object to a point behind and above the target
/// (in the target's own frame) and looks at the target.</summary>
public class SmoothFollow3D : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float height = 5f;
    public float damping = 3f;

    void LateUpdate()
    {
        if (!target) return;
        Vector3 wanted = target.position + target.rotation * new Vector3(0, height, -distance);
        transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
        transform.LookAt(target);
    }
}

/// <summary>Lightning bolt effect from its object to the target; only the target is kept.</summary>
public class LightningBolt : MonoBehaviour
{
    public Transform target;
}

/// <summary>Leaderboard service: submitted scores are recorded in order and requests to show the
/// leaderboards are counted; no leaderboard is shown.</summary>
public static class GoogleGamesBinding
{
    public static readonly List<(string leaderboardId, long score)> submittedScores = new List<(string, long)>();
    public static int leaderboardsShown;

    public static void DoSubmitScoreImmediate(string leaderboardId, long score)
    {
        submittedScores.Add((leaderboardId, score));
    }

    public static void DoShowAllLeaderboards()
    {
        leaderboardsShown++;
    }
}

/// <summary>Ads service: shows none.</summary>
public static class PluginManager
{
    public static void showFullscreenAds()
    {
    }
}

/// <summary>Publisher links. The more-games link is a setting the host may change.</summary>
public static class PublishManager
{
    public static string moreGamesUrl = "http://localhost/more-games";

    public static string getMoreGamesLink() => moreGamesUrl;
}

/// <summary>Billing service: records each purchase request and answers unpaid. Only a test sets answersPaid.</summary>
public static class InAppBillingManager
{
    public static string GOLD_PORCHASED_KEY = "goldPurchased";
    public static bool answersPaid;
    public static readonly List<string> requests = new List<string>();

    public static bool purchase(string productId)
    {
        requests.Add(productId);
        return answersPaid;
    }
}
