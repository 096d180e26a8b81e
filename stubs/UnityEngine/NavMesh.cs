// Stand-in for the Unity engine (UnityEngine): NavMesh and NavMeshAgent. Every point is walkable;
// an agent goes straight toward its destination.
namespace UnityEngine
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        /// <summary>
        /// maxDistance and areaMask are ignored here, while Unity's returns the nearest point on
        /// the mesh, and false when no point lies within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        bool hasPath;
        Vector3 target;

        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; }
        }

        /// <summary>
        /// This always succeeds at once with a straight path, unlike Unity, which can fail to find
        /// a path.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
        }

        // Moves at speed toward the destination (facing the way it goes) until within stoppingDistance.
        internal override void EngineTick(float deltaTime)
        {
            if (!hasPath || isStopped)
                return;
            Vector3 pos = transform.position;
            float dist = Vector3.Distance(pos, target);
            if (dist <= stoppingDistance)
                return;
            Vector3 next = Vector3.MoveTowards(pos, target, Mathf.Min(speed * deltaTime, dist - stoppingDistance));
            Vector3 flat = new Vector3(target.x - pos.x, 0f, target.z - pos.z);
            if (flat.sqrMagnitude > 1E-06f)
                transform.rotation = Quaternion.LookRotation(flat);
            transform.position = next;
        }
    }
}
