// Stand-in for Unity's navigation (UnityEngine.AI: NavMesh, NavMeshAgent, NavMeshHit, NavMeshPath): the
// only navmesh is the walkable ground plane y = 0 (area "Walkable", index 0), and an agent with a
// destination walks straight to it, without obstacles or avoidance.

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    /// <summary>The way an agent is following; the stand-in's paths are a single straight segment.</summary>
    public sealed class NavMeshPath
    {
    }

    public static class NavMesh
    {
        public static int GetAreaFromName(string areaName) => areaName == "Walkable" ? 0 : -1;

        /// <summary>The point of the ground plane under or over source, when it lies within maxDistance and the mask has the Walkable area.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            float distance = Mathf.Abs(sourcePosition.y);
            if ((areaMask & 1) == 0 || !(distance <= maxDistance)) return false;
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z), distance = distance, hit = true };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        [field: SerializeField] public float speed { get; set; } = 3.5f;
        [field: SerializeField] public float stoppingDistance { get; set; }

        Vector3 target;
        bool pathSet;

        /// <summary>Setting it is SetDestination; the point is taken down onto the ground plane.</summary>
        public Vector3 destination { get => target; set => SetDestination(value); }
        public float remainingDistance => pathSet ? Vector3.Distance(transform.position, target) : 0;
        public NavMeshPath path => new NavMeshPath();
        public bool isOnNavMesh => isActiveAndEnabled && Mathf.Abs(transform.position.y) < 0.01f;

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            this.target = new Vector3(target.x, 0, target.z);
            pathSet = true;
            return true;
        }

        public void ResetPath() => pathSet = false;

        /// <summary>Moves every agent that has a path one frame toward its destination.</summary>
        internal static void UpdateAgents(float dt)
        {
            foreach (GameObject go in GameObject.All)
                if (go.activeInHierarchy)
                    foreach (NavMeshAgent agent in go.GetComponents<NavMeshAgent>())
                        if (agent != null) agent.Step(dt);
        }

        void Step(float dt)
        {
            if (!pathSet || !isOnNavMesh || dt <= 0) return;
            Vector3 offset = target - transform.position;
            float distance = offset.magnitude;
            if (distance <= stoppingDistance || distance < 1e-5f) return;
            Vector3 direction = offset / distance;
            float step = Mathf.Min(speed * dt, distance);
            transform.position += direction * step;
            transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
        }
    }
}
