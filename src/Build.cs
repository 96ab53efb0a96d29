/*
 * This walks the unit to buildTarget and adds construction progress on a cooldown. Out of range,
 * Update sets Movement toward the target. In range, it faces the target, stops movement, plays the
 * attack animation and schedules ConstructBuilding after the animation's damage delay.
 * ConstructBuilding passes buildAmount to BuildingProgress.Build, which clears this target once
 * the building completes.
 */
using UnityEngine;
using ZSerializer;

public class Build : PersistentMonoBehaviour
{
	[SerializeField] private GameObject buildTarget;
	[SerializeField] private float buildRange = 25f;
	[SerializeField] private int buildAmount = 10;
	private float buildCooldown = 2f; 
	//internal timer
	private float timer;

	private Movement movement;
	[SerializeField] private HumanAnimation humanAnimation;

	float timeTillDamage;

	private SFXManager sFXManager;

	void Start()
    {
		sFXManager = GetComponent<SFXManager>();
		movement = GetComponent<Movement>();
		humanAnimation = GetComponent<HumanAnimation>();

		if (humanAnimation != null)
		{
			timeTillDamage = humanAnimation.GetTimeTillDamage();
		}
	}
	public override void OnPostLoad()
	{
		sFXManager = GetComponent<SFXManager>();
		movement = GetComponent<Movement>();
		humanAnimation = GetComponent<HumanAnimation>();

		if (humanAnimation != null)
		{
			timeTillDamage = humanAnimation.GetTimeTillDamage();
		}
	}

	// Update is called once per frame
	void Update()
    {
		if (timer < buildCooldown)
		{
			timer += Time.deltaTime;
		}
		if (buildTarget != null)
		{
			if (Vector3.Distance(transform.position, buildTarget.transform.position) < buildRange)
			{
				transform.LookAt(buildTarget.transform.position, Vector3.up);

				movement.SetTarget(null);
				
				if (timer >= buildCooldown)
				{
					if (humanAnimation != null)
					{
						humanAnimation.PlayAttackAnimation();
					}

					// Damage lands timeTillDamage after the swing. The timer reset spaces swings
					// buildCooldown (2 seconds) apart.
					Invoke("ConstructBuilding", timeTillDamage);
					timer = 0;
				}
			}
			else
			{
				movement.SetTarget(buildTarget);
			}
		}
	}

	public void SetTarget(GameObject target)
	{
		buildTarget = target;
	}

	void ConstructBuilding()
    {
		// The target can be cleared between scheduling and the invoke, for example by completion
		// from another builder.
		if (buildTarget != null)
		{
			buildTarget.GetComponent<BuildingProgress>().Build(buildAmount, gameObject);
		}
		
		sFXManager.PlaySoundEffect(2);
	}
}
