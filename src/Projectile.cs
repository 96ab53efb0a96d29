using System.Collections;
using UnityEngine;
using ZSerializer;

/// <summary>
/// Flies straight toward its target, damages the first opposing unit or enemy it touches, then
/// stays stuck in it.
/// </summary>
public class Projectile : PersistentMonoBehaviour
{
	[SerializeField]
	private float projectileSpeed = 10;
	[SerializeField]
	private int projectileDamage = 0;
	private GameObject shooter;
	private GameObject target;
	// Start is called before the first frame update
	void Start()
	{
		// A damage of 0 means none was set in the inspector, so it is taken from an Attack on this
		// same object.
		if (projectileDamage == 0)
		{
			projectileDamage = GetComponent<Attack>().GetAttackDamage(); //projectile reference comes from attack which most, if not all has.
		}
		// Each projectile destroys itself after 10 seconds whether or not it hits.
		StartCoroutine(DestroyProjectile());
	}

	public override void OnPostLoad()
	{
		if (projectileDamage == 0)
		{
			projectileDamage = GetComponent<Attack>().GetAttackDamage(); //projectile reference comes from attack which most, if not all has.
		}
		StartCoroutine(DestroyProjectile());
	}

	// Update is called once per frame
	void Update()
	{
		if (target != null)
		{
			// Heads along the direction set in SetTarget, so it does not track a target that moves
			// afterwards.
			transform.position += Time.deltaTime * projectileSpeed * transform.forward; //moves the projectile towards the assigned target.
		}
	}

	//if projectile hits enemy or unit it should deal damage and stick to it.
	//Does not collide with islands/waypoints.
	private void OnTriggerEnter(Collider collider) 
	{
		//We do not want to hit waypoints or islands since they are no targets and the projectiles just clog up there.
		if (collider.gameObject.layer != 6)
		{
			Debug.Log("collision: " + collider.gameObject);
			if (collider.transform.parent != null)
			{
				// Hit colliders are expected on a child; the Enemy or Unit component is looked up
				// on the parent.
				if (collider.gameObject.transform.parent.GetComponent<Enemy>() != null)
				{
					Debug.Log("collided object is an enemy");
					// Only unit shots hurt enemies and only enemy shots hurt units, so there is no
					// friendly fire. SetShooter must be called first.
					if (shooter.GetComponent<Unit>() != null)
					{
						DealDamage(collider.transform.parent.gameObject);
					}
				}
				if (collider.gameObject.transform.parent.GetComponent<Unit>() != null)
				{
					Debug.Log("Collided object is a unit");
					if (shooter.GetComponent<Enemy>() != null)
					{
						DealDamage(collider.transform.parent.gameObject);
					}
				}
			}
		}
	}

	//method for assigning the shooter object to the projectile.
	public void SetShooter(GameObject shooterObject)
	{
		shooter = shooterObject;
	}

	//method for assigning another target if the projectile has already been set on its way
	public void SetTarget(GameObject targetObject)
	{
		Debug.Log("Target set: " + targetObject.transform.position + ", object: " + targetObject);
		target = targetObject;
		transform.LookAt(target.transform.position, Vector3.up); //aims to hit the center of the target.
	}
	private void DealDamage(GameObject hitObject) //projectile get destroyed and stays in the target as it deals damage to it.
	{
		Debug.Log("Deal damage");
		// The hit object's parent needs a Health component.
		hitObject.GetComponent<Health>().LowerHealth(projectileDamage, shooter);
		transform.parent = hitObject.transform;
		Destroy(GetComponent<Rigidbody>()); //needs to be destroyed to prevent it from bouncing around
		Destroy(GetComponent<CapsuleCollider>()); //same as rigidBody.
		// Removing only this script, not the object, leaves the projectile visible in the target.
		// Its destroy coroutine ends with this script, so the object is destroyed 10 seconds on.
		Destroy(gameObject, 10);
		Destroy(this);
	}

	//method for making sure we don't clog up the projectiles bigtime (they are there for 10 seconds max)
	IEnumerator DestroyProjectile()
	{
		Debug.Log("waiting to destory projectile");
		yield return new WaitForSeconds(10);
		Debug.Log("destroying projectile");
		Destroy(this.gameObject);
	}
}
