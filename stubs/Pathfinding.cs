// Stand-in for the A* pathfinding project (Pathfinding: Seeker, Path, path modifiers). Not the real library:
// no navigation graph is held, so every path is the straight way from start to end.
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public Vector3[] vectorPath;
        public bool error;
    }

    /// <summary>Finds paths for its object. A request is answered later, in the seeker's next Update;
    /// a newer request replaces one not yet answered.</summary>
    public class Seeker : MonoBehaviour
    {
        Path pending;
        OnPathDelegate pendingCallback;

        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            pending = new Path { vectorPath = new[] { start, end }, error = false };
            pendingCallback = callback;
            return pending;
        }

        void Update()
        {
            if (pending == null) return;
            Path p = pending;
            OnPathDelegate cb = pendingCallback;
            pending = null;
            pendingCallback = null;
            if (cb != null) cb(p);
        }
    }

    /// <summary>Base of the path modifiers: higher priority runs first. Modifiers only keep their settings here.</summary>
    public abstract class MonoModifier : MonoBehaviour
    {
        public int priority;
    }

    public class AlternativePath : MonoModifier
    {
        public int penalty = 1000;
        public int randomStep = 10;
    }

    public class FunnelModifier : MonoModifier
    {
    }

    public class SimpleSmoothModifier : MonoModifier
    {
        public float maxSegmentLength = 2f;
        public int iterations = 2;
    }
}
