using UnityEngine;
using ZSerializer;

/// <summary>
/// Wraps the Animator triggers for attacking and running, and exposes the delay before a hit lands.
/// </summary>
public class HumanAnimation : PersistentMonoBehaviour
{

	public Animator animator;
	[SerializeField]
	private float timeTillDamage;

	void Awake() // could use start, but since we use this on instantiated objects -> Start does not work for enemies. use Awake.
	{
		AssignValues();
	}

	public override void OnPostLoad()
	{
		AssignValues();
	}

	private void AssignValues()
	{
		animator = GetComponent<Animator>();
	}

	public void PlayAttackAnimation()
	{
		if (animator == null)
		{
			AssignValues();
		}
		// The controller must define an "Attack" trigger and a "Running" bool.
		animator.SetTrigger("Attack");
	}
	public void PlayRunAnimation()
	{
		if (animator == null)
		{
			AssignValues();
		}
		animator.SetBool("Running", true);
	}
	public void StopRunAnimation()
	{
		if (animator == null)
		{
			AssignValues();
		}
		animator.SetBool("Running", false);
	}
	/// <summary>
	/// Harvesting uses this delay so that a resource is taken when the swing animation connects.
	/// </summary>
	public float GetTimeTillDamage()
	{
		return timeTillDamage;
	}
}
