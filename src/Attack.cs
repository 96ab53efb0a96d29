using UnityEngine;
using ZSerializer;

public class Attack : PersistentMonoBehaviour
{
	//the GameObject this unit wants to damage
    [SerializeField] private GameObject attackTarget;

	[SerializeField] private float attackRange = 5f;
	[SerializeField] private int attackDamage = 10;
	[SerializeField] private float attackCooldown = 4f; 
    //internal timer
	private float timer;

	private HumanAnimation humanAnimation;
	private Movement movement;

	private float timeTillDamage;
	private MusicManager musicManager;
	private SFXManager sfxManager;

	Vector3 attackTargetPoint;

	[SerializeField] private GameObject projectile;
	[SerializeField] private float projectileHeight;


	private void Awake()
	{
		musicManager = FindObjectOfType<MusicManager>();
		//check for movement, so turret doesn't reference this script
		movement = GetComponent<Movement>();
		// A disabled Movement is treated the same as having none, so this unit never moves toward
		// targets.
		if(movement != null && !movement.enabled)
		{
			movement = null;
		}
		humanAnimation = GetComponent<HumanAnimation>();
		sfxManager = GetComponent<SFXManager>();

		if (humanAnimation != null)
		{
			timeTillDamage = humanAnimation.GetTimeTillDamage();
		}
	}
	public override void OnPostLoad()
	{
		musicManager = FindObjectOfType<MusicManager>();
		//check for movement, so turret doesn't reference this script
		movement = GetComponent<Movement>();
		if (movement != null && !movement.enabled)
		{
			movement = null;
		}
		humanAnimation = GetComponent<HumanAnimation>();
		sfxManager = GetComponent<SFXManager>();

		if (humanAnimation != null)
		{
			timeTillDamage = humanAnimation.GetTimeTillDamage();
		}
		// attackTargetPoint is not saved, so a restored building target has its point found again.
		SetTarget(attackTarget);
	}
	private void Update()
	{
		if (timer < attackCooldown)
		{
			timer += Time.deltaTime;
		}
		if (attackTarget != null)
		{
			musicManager.PlayActionMusic();

			// Building targets are measured against attackTargetPoint, the collider hit found in
			// FindNearestPointOnBuilding, rather than the building's pivot.
			if (attackTarget.GetComponent<Building>() != null || attackTarget.GetComponent<EnemyBuilding>() != null)
			{
				if (Vector3.Distance(transform.position, attackTargetPoint) < attackRange)
				{
					if (movement != null)
					{
						movement.SetTarget(null);
					}
					if (timer >= attackCooldown)
					{
						if (humanAnimation != null)
						{
							humanAnimation.PlayAttackAnimation();
						}
						// Damage is applied timeTillDamage seconds later, so the target may be
						// gone by then; AttackTarget checks it for null.
						Invoke("AttackTarget", timeTillDamage);
						// The timer is reset when the attack is queued, not when damage lands, so
						// the cooldown includes the animation delay.
						timer = 0;
					}
				}
				else
				{
					if (movement != null)
					{
						movement.SetTarget(null);
						movement.SetDestination(attackTargetPoint);
					}
				}
			}
			else
			{
				if (Vector3.Distance(transform.position, attackTarget.transform.position) < attackRange)
				{
					if (movement != null)
					{
                        transform.LookAt(attackTarget.transform.position, Vector3.up);
					}

					if (projectile != null)
					{
						// A ranged unit without line of sight keeps walking toward the target
						// until the ray reaches it.
						if (!CanSeeEnemy())
						{
							if (movement != null)
							{
								movement.SetTarget(attackTarget);
							}
						}
						else
						{
							if (movement != null)
							{
								movement.SetTarget(null);
							}
						}
					}
					else if (movement != null)
					{
						movement.SetTarget(null);
					}
					
					if (timer >= attackCooldown)
					{
						if (humanAnimation != null)
						{
							if (projectile == null || (projectile != null && CanSeeEnemy())) //don't play animation when trying to get better position to shoot
							{
								humanAnimation.PlayAttackAnimation();
							}
						}

						if (projectile != null && !CanSeeEnemy())
						{
							if (movement != null)
							{
								Debug.Log("movement target set to attacktarget");
								movement.SetTarget(attackTarget);
							}
						}

						// Attacks are queued even without line of sight; AttackTarget re-checks
						// sight and moves the unit instead of firing.
						Invoke("AttackTarget", timeTillDamage);
						timer = 0;
					}
				}
				else
				{
					if (movement != null)
					{
						movement.SetTarget(attackTarget);
					}
				}
			}
		}
	}

	public void SetTarget(GameObject target)
	{
		attackTarget = target;
		if (target != null)
		{
			musicManager.PlayActionMusic();

			//this is done to make the enemy go to the closest point on the collider of the building, since buildings that block the path could be entirely inside the collider
			if (target.GetComponent<Building>() != null || target.GetComponent<EnemyBuilding>() != null)
			{
				FindNearestPointOnBuilding();
			}
		}
	}

	/// <summary>
	/// Only hits whose collider's parent is the target count, so the building's colliders must be
	/// children of the target object.
	/// </summary>
	void FindNearestPointOnBuilding()
	{
		RaycastHit[] objectsHit = Physics.RaycastAll(transform.position, attackTarget.transform.position - transform.position);
		// RaycastAll returns its hits in no set order, so the nearest matching hit is kept.
		float nearestDistance = Mathf.Infinity;

		foreach (var rayHit in objectsHit)
		{
			if (rayHit.collider.gameObject.transform.parent)
			{
				if (rayHit.collider.gameObject.transform.parent.gameObject == attackTarget && rayHit.distance < nearestDistance)
				{
					nearestDistance = rayHit.distance;
					if (movement != null)
					{
						movement.SetTarget(null);
						movement.SetDestination(rayHit.point);
					}

					// If no hit matches, attackTargetPoint keeps its previous value.
					attackTargetPoint = rayHit.point;
				}
			}
		}
	}

	//damage function, invoked after the attack animation's time till damage.
	//performs a check if the attacker fires a projectile or not.
	private void AttackTarget()
	{
		if (projectile == null)
		{
			if (attackTarget != null)
			{
				attackTarget.GetComponent<Health>().LowerHealth(attackDamage, gameObject);
			}
			musicManager.PlayActionMusic();
			if (sfxManager != null)
			{
				sfxManager.PlaySoundEffect(0);
			}
		}
		else
		{
			Debug.Log("attack with projectile");

			//check if enemy is wihtin range
			if (CanSeeEnemy())
			{
				Debug.Log("projectile fired");
				// The projectile spawns projectileHeight above the shooter's pivot and does not
				// rotate.
				GameObject go = Instantiate(projectile, new Vector3(transform.position.x, transform.position.y + projectileHeight, transform.position.z), Quaternion.identity);
                go.GetComponent<Projectile>().SetShooter(gameObject); 
				go.GetComponent<Projectile>().SetTarget(attackTarget);
			}
			else
			{
				if (movement != null)
				{
					movement.SetTarget(attackTarget);
				}
			}
		}
		
	}

	private bool CanSeeEnemy()
	{
		if (attackTarget != null)
		{
			Ray ray = new Ray(transform.position, attackTarget.transform.position - transform.position);

			// Mask ~65 clears bits 0 and 6, so colliders on layers 0 and 6 neither block nor count
			// as the target.
			if (Physics.Raycast(ray, out RaycastHit hit, Vector3.Distance(transform.position, attackTarget.transform.position), ~65))
			{
				// A hit only counts as seeing the target when the collider's parent is the target;
				// a collider on the target object itself returns false.
				if (hit.collider.gameObject.transform.parent)
				{
					if (hit.collider.gameObject.transform.parent.gameObject == attackTarget)
					{
						return true;
					}
					else
                    {
                        return false;
                    }
				}
				else
				{
                    return false;
				}
			}
            else
            {
                return false;
            }
        }
        else
        {
			return false;
        }
    }

	public bool HasTarget()
	{
		if (attackTarget != null)
		{
			return true;
		}
		return false;
	}

	public int GetAttackDamage()
    {
		return attackDamage;
    }
}
