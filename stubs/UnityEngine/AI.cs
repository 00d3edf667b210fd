// Stand-in for Unity's engine: navigation over a flat NavMesh at height 0 that covers everything;
// every path is complete and an agent walks straight to its destination at its speed.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public class NavMeshPath
    {
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        /// <summary>The nearest point of the flat mesh, found when it is within maxDistance.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            return Mathf.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool hasTarget;

        public Vector3 destination { get { return hasTarget ? target : transform.position; } set { target = value; hasTarget = true; } }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        internal override void Advance(float dt)
        {
            if (!enabled || !hasTarget) return;
            Vector3 p = transform.position;
            Vector3 goal = new Vector3(target.x, p.y, target.z);
            transform.position = Vector3.MoveTowards(p, goal, speed * dt);
        }
    }
}
