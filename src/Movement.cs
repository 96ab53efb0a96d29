/*
 * Moves a NavMeshAgent toward a target object by re-setting the destination to the target's
 * current position every frame, so moving targets are followed. If the agent is off the navmesh,
 * it is snapped to walkable ground within 10 units. The run animation is toggled by the remaining
 * path distance. Passing null to SetTarget clears the agent's path, while
 * SetTargetWithoutResetting leaves the current path running.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using ZSerializer;

public class Movement : PersistentMonoBehaviour
{
	[SerializeField]
	private GameObject target;
	public NavMeshAgent agent;
	[SerializeField]
	private HumanAnimation humanAnimation;

	private void Awake()
	{
		AssignValues();
	}

	public override void OnPostLoad()
	{
		AssignValues();
	}

	private void AssignValues()
	{
		humanAnimation = GetComponent<HumanAnimation>();
		agent = GetComponent<NavMeshAgent>();
	}

	public void SetTarget(GameObject newTarget)
	{
		target = newTarget;
		if (target == null)
		{
			if (GetComponent<Unit>() != null)
			{
				Debug.Log("Path reset");
			}
			// Clearing the path stops the agent; without this it would keep walking to the old
			// destination.
			agent.ResetPath();
		}
	}

	public void SetTargetWithoutResetting(GameObject newTarget)
	{
		target = newTarget;
	}

	//take position of next destination, pass it into the agent's destination -> MoveTowards next destination.
	public void SetDestination(Vector3 position)
	{
		Debug.Log("new destination:  " + position);
		if (agent != null)
		{
			agent.destination = position; // this is our way of moving.
		}
	}

	private void Update()
	{
		if (GetComponent<Unit>() != null)
		{
			Debug.LogWarning(agent.path);
		}

		if (agent == null)
		{
			AssignValues();
		}

		if (!agent.isOnNavMesh)
		{
			NavMeshHit hit;
			// If no walkable point lies within 10 units, the object stays put and the agent
			// remains off the mesh.
			if (NavMesh.SamplePosition(transform.position, out hit, 10.0f, 1 << NavMesh.GetAreaFromName("Walkable")))
			{
				transform.position = hit.position;
			}
		}

		if (agent.isOnNavMesh)
		{
			if (target != null)
			{
				SetDestination(target.transform.position);
			}
			//animations tied to movement

			if (humanAnimation != null)
			{
				if (agent == null)
				{
					AssignValues();
				}
				if (agent != null)
				{
					// The unit runs while more than 1 unit of path remains and stops at 1 or less.
					if (agent.remainingDistance > 1.0f)
					{
						humanAnimation.PlayRunAnimation();
					}
					else
					{
						humanAnimation.StopRunAnimation();
					}
				}
			}
		}
	}
}
