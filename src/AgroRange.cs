/*
 * Every few seconds this picks the nearest object within agroRange and hands it to this object's
 * Attack component, and to its Movement component when one exists. Update adds up time. Once the
 * interval has passed and Attack reports no target, it calls CheckForEnemies, which resets the
 * timer. Objects without an Enemy component scan UnitManager.Enemies. Objects with one scan
 * UnitManager.Units and then BuildingManager.buildingsList. Awake looks up the manager references,
 * and OnPostLoad looks them up again after a save is loaded.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using ZSerializer;

public class AgroRange : PersistentMonoBehaviour
{
    [SerializeField] private float agroRange = 50f;
    /// <summary>
    /// Seconds between searches; this is not serialized, so it stays at 5 unless the code changes.
    /// </summary>
    private float CheckEnemiesInterval = 5f;

    private UnitManager unitManager;
    private BuildingManager buildingManager;

    /// <summary>
    /// Closest qualifying distance so far; it starts at 100, so the effective range is the smaller
    /// of agroRange and 100.
    /// </summary>
    float nearestDistance = 100f;
    float timer;
    float distanceToEnemy;
    void Awake()
    {
        unitManager = FindObjectOfType<UnitManager>();
        buildingManager = FindObjectOfType<BuildingManager>();
    }

    public override void OnPostLoad() 
    {
        unitManager = FindObjectOfType<UnitManager>();
        buildingManager = FindObjectOfType<BuildingManager>();
    }

    private void Update()
    {
        // The timer only resets inside CheckForEnemies, so it stays at or above the interval while
        // a target exists. The search then runs on the first frame Attack has none.
        if (timer < CheckEnemiesInterval)
	        timer += Time.deltaTime;
	    else 
	    {
	        if (!gameObject.GetComponent<Attack>().HasTarget()) {
		        CheckForEnemies();
	        }
	    }
    }

    //checks if there's a enemy in range. If there is we assign it as the attack target
    public void CheckForEnemies()
    {
        nearestDistance = 100f;

        //because enemy AI are units in their settlement
        if (!gameObject.GetComponent<Enemy>())
        {
            foreach (GameObject enemy in unitManager.Enemies)
            {
               
                distanceToEnemy = Vector3.Distance(transform.position, enemy.transform.position);

                // With agroRange 50 and enemies at 30 then 20, the first sets the target and
                // nearestDistance to 30, then the second replaces it at 20. The last assignment is
                // the nearest.
                if (distanceToEnemy < agroRange && distanceToEnemy < nearestDistance)
                {
                    Debug.Log("Agro range target changed");
                    nearestDistance = distanceToEnemy;
                    GetComponent<Attack>().SetTarget(enemy);

                    //check done to make sure enemy unit that has the agro range script doesn't try to add the movemnt script which doesn't exist on them
                    if (gameObject.GetComponent<Movement>() != null)
                    {
                        GetComponent<Movement>().SetTarget(enemy);
                    }
                }
            }
        }
        else
        {
            foreach (GameObject unit in unitManager.Units)
            {
                distanceToEnemy = Vector3.Distance(transform.position, unit.transform.position);
                
                if (distanceToEnemy < agroRange && distanceToEnemy < nearestDistance)
                {
                    nearestDistance = distanceToEnemy;

                    if (GetComponent<Attack>() != null)
                    {
                        GetComponent<Attack>().SetTarget(unit);
                    }
                    if (GetComponent<Movement>() != null)
                    {
                        GetComponent<Movement>().SetTarget(unit);
                    }
                }
            }
            // Buildings share nearestDistance with the unit pass, so a building only wins if it is
            // closer than every unit in range.
            foreach (GameObject building in buildingManager.buildingsList)
            {
                distanceToEnemy = Vector3.Distance(transform.position, building.transform.position);

                if (distanceToEnemy < agroRange && distanceToEnemy < nearestDistance)
                {
                    nearestDistance = distanceToEnemy;

                    if (GetComponent<Attack>() != null)
                    {
                        GetComponent<Attack>().SetTarget(building);
                    }
                    if (GetComponent<Movement>() != null)
                    {
                        GetComponent<Movement>().SetTarget(building);
                    }
                }
            }
        }
        // Public callers also reset the timer here, which delays the next automatic search by a
        // full interval.
        timer = 0;
    }
}
