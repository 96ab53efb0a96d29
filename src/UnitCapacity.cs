/*
 * Lets a unit-carrying object garrison units up to a size budget and unload them. Garrisoned units
 * are deactivated and kept in a list. Unloading places each unit on the nearest walkable NavMesh
 * point, clears its targets and reactivates it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using ZSerializer;

public class UnitCapacity : PersistentMonoBehaviour
{
    [SerializeField]
    private int maxCapacity;

    /// <summary>
    /// Running total of the sizes of the units currently held; it must stay at or below
    /// maxCapacity.
    /// </summary>
    private int capacity = 0;
    private List<GameObject> garrisonedUnits = new List<GameObject>();

    /// <summary>
    /// A unit that does not fit stays active, and its Garrison and Movement targets are cleared so
    /// it stops heading here.
    /// </summary>
    public void GarrisonUnit(GameObject unit, int size)
    {
        // With maxCapacity 10 and 6 used, size 4 still fits and fills it.
        if(capacity + size <= maxCapacity)
        {
            capacity += size;
            garrisonedUnits.Add(unit);
            unit.SetActive(false);
        }
        else
        {
            unit.GetComponent<Garrison>().SetTarget(null);
            unit.GetComponent<Movement>().SetTarget(null);
        }
    }

    public void UnLoadUnits()
    {
        // Iterates over a copy because units are removed from the list inside the loop.
        foreach(GameObject unit in garrisonedUnits.ToArray())
        {
            Debug.Log("area: " + NavMesh.GetAreaFromName("Walkable"));
            NavMeshHit hit;
            Debug.Log(NavMesh.SamplePosition(transform.position, out hit, 100f, 1 << NavMesh.GetAreaFromName("Walkable")));
            // Searches within 100 of this object for a walkable point; if none is found, the unit
            // stays garrisoned.
            if (NavMesh.SamplePosition(transform.position, out hit, 100f, 1 << NavMesh.GetAreaFromName("Walkable")))
            {
                unit.transform.position = hit.position;
                unit.GetComponent<Movement>().SetTarget(null);
                unit.GetComponent<Garrison>().SetTarget(null);

                unit.SetActive(true);
                // Subtracts the unit's Garrison size, which must equal the size passed to
                // GarrisonUnit for the total to stay correct.
                capacity -= unit.GetComponent<Garrison>().GetSize();
                garrisonedUnits.Remove(unit); 
            }
        }
    }
}
