/*
 * Spawns enemy units on the navmesh near a spawn point at random intervals, and once the current
 * batch reaches a random size, sends every live member of it to attack the nearest other
 * settlement. Update runs two counters side by side: the timer against spawnInterval, and the
 * enemies list against enemyCountToAttack. ResourceManager power shortens the spawn interval
 * bounds by power/100 and raises the batch size bounds by power/10. The settlement registers
 * itself with BuildingManager on Awake and again after loading.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using ZSerializer;

public class EnemySettlement : PersistentMonoBehaviour
{
	private UnitManager unitManager;
	private BuildingManager buildingManager;
	private ResourceManager resourceManager;
	[SerializeField]
	private GameObject enemy;
	[SerializeField]
	private GameObject spawnZone;
	private int maxBaseSpawnInterval = 10;//add +/- power/100
	private int minBaseSpawnInterval = 5;//add +/- power/100
	private int spawnInterval = 0;
	private int maxSpawnInterval = 10;
	private int minSpawnInterval = 5;
	[SerializeField]
	private int enemyCountToAttack;
	private List<GameObject> enemies = new List<GameObject>();
	private int minBaseEnemiesToAttack = 5;
	private int maxBaseEnemiesToAttack = 10;
	private int minEnemiesToAttack = 5;
	private int maxEnemiesToAttack = 10;
	private float timer = 0;

	void Awake()
	{
		AssignValues();
	}

	public override void OnPostLoad()
	{
		AssignValues();
	}

	private void AssignValues()
	{
		resourceManager = FindObjectOfType<ResourceManager>();
		unitManager = FindObjectOfType<UnitManager>();
		buildingManager = FindObjectOfType<BuildingManager>();
		// The spawn zone is the fourth child, so reordering the prefab's children moves where
		// enemies appear.
		spawnZone = transform.GetChild(3).gameObject;
		buildingManager.AddEnemySettlementToList(gameObject);
	}

	// Update is called once per frame
	void Update()
	{
		// Zero means no interval has been picked yet, so the first frame picks one instead of
		// counting.
		if (spawnInterval == 0)
		{
			SetSpawnInterval();
		}
		else
		{
			if (timer < spawnInterval)
			{
				timer += Time.deltaTime;
			}
			else
			{
				SpawnEnemy();
				timer = 0;
			}
		}

		// Zero means no batch size has been picked yet.
		if (enemyCountToAttack == 0)
		{
			SetEnemyCountToAttack();
		}
		else
		{
			if (enemies.Count != 0)
			{
				// At most one enemy spawns per frame and this check runs every frame, so the list
				// meets the target exactly before it could grow past it.
				if (enemies.Count == enemyCountToAttack)
				{
					foreach (GameObject obj in enemies)
					{
						// Killed batch members stay in the list as destroyed objects. They still
						// count toward the batch but are skipped here.
						if (obj != null)
						{
							obj.GetComponent<Movement>().SetTarget(SearchNearestSettlement());
							obj.GetComponent<Attack>().SetTarget(SearchNearestSettlement());
						}

					}
					enemies.Clear();
					SetEnemyCountToAttack();
				}
			}
		}
	}

	private void SpawnEnemy()
	{
		if (spawnZone == null)
		{
			AssignValues();
		}

		NavMeshHit spawnableArea;

		int layerMask = 1 << NavMesh.GetAreaFromName("Walkable");
		// This searches within 100 units. If no walkable point is found, nothing spawns, and the
		// timer still resets in Update.
		if (NavMesh.SamplePosition(spawnZone.transform.position, out spawnableArea, 100.0f, layerMask))//sets spawnableArea to the closest navmesh point from the spawn zone.
		{
			GameObject obj = unitManager.SpawnUnit(enemy, spawnableArea.position);
			SetSpawnInterval();
			enemies.Add(obj);
			// The bounds are updated after the new interval is picked, so a change in power only
			// affects the next pick. For example, power 250 gives bounds 3 and 8.
			UpdateMinAndMaxValuesSpawnInterval();
		}

	}

	private GameObject SearchNearestSettlement()
	{
		float checkedDistance;
		// Settlements 100000 or more units away are ignored. With none nearer, null is returned
		// and the enemies get no target.
		float minimumDistance = 100000;
		GameObject target = null;

		foreach (GameObject settlement in buildingManager.settlements)
		{
			if (settlement != gameObject)
			{
				checkedDistance = Vector3.Distance(transform.position, settlement.transform.position);

				if (checkedDistance < minimumDistance)
				{
					minimumDistance = checkedDistance;
					target = settlement;
				}
			}
		}

		return target;
	}

	private void SetSpawnInterval()
	{
		// The integer Random.Range excludes its maximum, so bounds 5 and 10 give 5 to 9 seconds. At
		// high power the bounds drop to zero or below, so the interval is kept at one second or more.
		spawnInterval = Mathf.Max(1, Random.Range(minSpawnInterval, maxSpawnInterval));
	}
	private void SetEnemyCountToAttack()
	{
		UpdateMinAndMaxEnemiesToAttack();
		// For example, power 35 adds 3, so Random.Range(8, 13) gives 8 to 12 enemies.
		enemyCountToAttack = Random.Range(minEnemiesToAttack, maxEnemiesToAttack);
	}

	private void UpdateMinAndMaxValuesSpawnInterval()
	{
		minSpawnInterval = minBaseSpawnInterval - resourceManager.GetPower() / 100;
		maxSpawnInterval = maxBaseSpawnInterval - resourceManager.GetPower() / 100;
	}

	private void UpdateMinAndMaxEnemiesToAttack()
	{
		minEnemiesToAttack = minBaseEnemiesToAttack + resourceManager.GetPower() / 10;
		maxEnemiesToAttack = maxBaseEnemiesToAttack + resourceManager.GetPower() / 10;
	}
}
