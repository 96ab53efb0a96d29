using UnityEngine;
using ZSerializer;

/// <summary>
/// Tracks hit points; death cleans up manager lists and checks for a win or a loss before
/// destroying the object.
/// </summary>
public class Health : PersistentMonoBehaviour
{
	[SerializeField]
	private int health = 100;
	private UnitManager unitManager;
	private MusicManager musicManager;
	private BuildingManager buildingManager;

	void Awake()
	{
		buildingManager = FindObjectOfType<BuildingManager>();
		musicManager = FindObjectOfType<MusicManager>();
		unitManager = FindObjectOfType<UnitManager>();
	}

	public override void OnPostLoad()
	{
		buildingManager = FindObjectOfType<BuildingManager>();
		musicManager = FindObjectOfType<MusicManager>();
		unitManager = FindObjectOfType<UnitManager>();
	}

	//method for the ability to lower the health, called from Attack.
	public void LowerHealth(int damage, GameObject attacker)
	{
		if (GetComponent<Settlement>() != null)
		{
			GetComponent<Settlement>().ShowAlert();
		}
		health -= damage;
		Debug.Log(damage + " Health lowered by attacker: " + attacker.name + " new health:  " + health);
		// Only attackers closer than 10 units cause a counter-attack, so ranged hits from further
		// away do not turn this unit around.
		if (Vector3.Distance(transform.position, attacker.transform.position) < 10)
		{
			if (gameObject.GetComponent<Attack>())
			{
				gameObject.GetComponent<Attack>().SetTarget(attacker);
			}
			if (gameObject.GetComponent<Movement>())
			{
				gameObject.GetComponent<Movement>().SetTarget(attacker);
			}
		}

		if (health <= 0)
		{
			//if killed unit haves SFX manager, sound death:
			if (GetComponent<SFXManager>() != null)
			{
				GetComponent<SFXManager>().PlayGameSoundEffect(4);
			}
			//Make sure not to keep a reference to the destroyed game object.
			unitManager.RemoveFromAllLists(gameObject);
			buildingManager.RemoveFromAllLists(gameObject);

			// The attacker must have Attack, Movement and AgroRange, or this throws before the
			// object is destroyed.
			attacker.GetComponent<Attack>().SetTarget(null);
			attacker.GetComponent<Movement>().SetTarget(null);
			attacker.GetComponent<AgroRange>().CheckForEnemies();

			musicManager.StopActionMusic();

			// The win check runs before the loss check, so when both hold in the same frame both
			// end calls are made.
			if (buildingManager.EnemySettlement.Count == 0) //if no more pirate settlements on the island.
			{
				FindObjectOfType<EndGame>().WinGame();
			}
			if (GetComponent<Settlement>() != null)
			{
				FindObjectOfType<EndGame>().LoseGame();
			}

			Destroy(gameObject);
		}
	}
}
