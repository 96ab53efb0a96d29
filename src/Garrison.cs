using UnityEngine;
using ZSerializer;

/// <summary>
/// Walks the unit to garrisonTarget and hands it to that target's UnitCapacity once it gets within
/// range.
/// </summary>
public class Garrison : PersistentMonoBehaviour
{
	private float garrisonRange = 50;
	private GameObject garrisonTarget;
	[SerializeField]
	private int size;
	private Movement movement;

	void Awake()
	{
		movement = GetComponent<Movement>();
	}

	public override void OnPostLoad()
	{
		movement = GetComponent<Movement>();
	}

	// Update is called once per frame
	void Update()
	{
		if (garrisonTarget != null)
		{
			//moves towards settlement, unit is "garrisoned" when getting close to it.
			if (Vector3.Distance(transform.position, garrisonTarget.transform.position) < garrisonRange)
			{
				// Called on every frame while in range and the target is set; the target needs a
				// UnitCapacity component.
				garrisonTarget.GetComponent<UnitCapacity>().GarrisonUnit(gameObject, size);
			}
			else
			{
				movement.SetTarget(garrisonTarget);
			}
		}
	}

	//this is needed to set the target to be garrisoned in
	public void SetTarget(GameObject target)
	{
		garrisonTarget = target;
	}

	public int GetSize()
	{
		return size;
	}
}
