using UnityEngine;
using UnityEngine.AI;
using ZSerializer;

/// <summary>
/// Makes an object with Attack wander between random walkable points within range of its current
/// position.
/// </summary>
public class RandomMovement : PersistentMonoBehaviour
{
	private NavMeshAgent agent;
	[SerializeField]
	private float range;
	private Transform centrePoint;

	// Start is called before the first frame update
	void Start()
	{
		// The centre is the live transform, so the wander area moves along with the object.
		centrePoint = transform;
		agent = GetComponent<NavMeshAgent>();
	}

	public override void OnPostLoad()
	{
		centrePoint = transform;
		agent = GetComponent<NavMeshAgent>();
	}

	// Update is called once per frame
	void Update()
	{
		//Only when an attack script is attached to an object it should move (which is only attached to pirates)
		if (GetComponent < Attack>() != null)
		{
			// A new point is chosen once the agent is within 2 units of stopping distance.
			if (agent.remainingDistance <= agent.stoppingDistance + 2)
			{
				Vector3 point;

				if (RandomPoint(centrePoint.position, range, out point)) //pass in our centre point and radius of area
				{
					Debug.DrawRay(point, Vector3.up, Color.blue, 1.0f); //vis debug, draws debug for 1 sec.
					agent.SetDestination(point);
				}
			}
		}
	}

	private bool RandomPoint(Vector3 center, float range, out Vector3 result)
	{
		Vector3 randomPoint = center + Random.insideUnitSphere * range; //pupose is to pick a random point in a sphere around the current pos.
		NavMeshHit hit;
		int layerMask = 1 << NavMesh.GetAreaFromName("Walkable");
		// Succeeds only when navmesh lies within 1 unit of the sampled point, so some frames pick
		// nothing and try again.
		if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, layerMask)) //max distance to search within, samples randomPos to nearest hit on nav-mesh.
		{
			result = hit.position;
			return true;
		}
		else
		{
			result = Vector3.zero;
			return false;
		}
	}
}
