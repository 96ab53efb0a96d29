/*
 * Keeps scene-wide lists of units, boats and enemies that those components fill in Awake. It
 * removes an object from every list and from the selection, and spawns unit prefabs at a sampled
 * NavMesh point near a given position. The SelectionManager it uses must sit on this GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using ZSerializer;

public class UnitManager : PersistentMonoBehaviour
{
    /// <summary>
    /// Pairs a unit prefab with its wood, food and stone costs; the lists here only store it.
    /// </summary>
    [System.Serializable]
    public struct TrainableUnits
    {
        public int woodCost;
        public int foodCost;
        public int stoneCost;
        public GameObject unit;
    }

    [HideInInspector]
    public List<GameObject> Units = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> Boats = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> Enemies = new List<GameObject>();

    public List<TrainableUnits> units;

    private SelectionManager selectionManager;
  
    void Start()
    {
        selectionManager = GetComponent<SelectionManager>();
    }

    public override void OnPostLoad()
    {
        selectionManager = GetComponent<SelectionManager>();
    }

    public void AddUnitToList(GameObject unit)
    {
        Units.Add(unit);
    }

    /// <summary>
    /// A boat goes into both Boats and Units, so RemoveFromAllLists must remove it from both.
    /// </summary>
    public void AddBoatToLists(GameObject boat)
    {
        Boats.Add(boat);
        Units.Add(boat);
    }
    /// <summary>
    /// Only this method skips an object that is already listed; the other add methods allow
    /// duplicates.
    /// </summary>
    public void AddInfantryToLists(GameObject unit)
    {
        if (!Units.Contains(unit))
        {
            Units.Add(unit);
        }
    }
    public void AddEnemyToLists(GameObject enemy)
    {
        Enemies.Add(enemy);
    }

    /// <summary>
    /// List.Remove removes only the first match, so an object added twice stays listed once.
    /// </summary>
    public void RemoveFromAllLists(GameObject gameObject)
    {
        if (Enemies.Contains(gameObject))
        {
            Enemies.Remove(gameObject);
        }
        if (Units.Contains(gameObject))
        {
            Units.Remove(gameObject);
        }
        if (Boats.Contains(gameObject))
        {
            Boats.Remove(gameObject);
        }
        selectionManager.RemoveFromSelection(gameObject);
    }

    /// <summary>
    /// Spawns on the NavMesh near a random point 5 to 10 units from the spawn zone along z, away
    /// from the origin side; it returns null if no walkable NavMesh lies within 5.
    /// </summary>
    public GameObject SpawnUnit(GameObject unit, Vector3 position)
    {
        float invertPosZ;

        // Worked example: z = 12 gives invertPosZ = 1, so the sampled z lies between 2 and 7; z =
        // -12 gives invertPosZ = -1, so z lies between -7 and -2.
        if(position.z>0)
        {            
            invertPosZ = 1;
        }
        else
        {
            invertPosZ = -1;
        }


        // x is picked within 5 of the spawn position; y is kept unchanged.
        Vector3 randomPosition = new Vector3(Random.Range(position.x - 5, position.x + 5), position.y, Random.Range(position.z - 5*invertPosZ, position.z - 10*invertPosZ));
        NavMeshHit hit;

        // Callers get null when the sample fails, so they must handle a failed spawn.
        if (NavMesh.SamplePosition(randomPosition, out hit, 5, 1 << NavMesh.GetAreaFromName("Walkable")))
        {
            return Instantiate(unit, hit.position, Quaternion.identity);
        }

        else
        {
            Debug.LogError("Couldn't spawn unit");
            return null;
        }
        
    }
}
