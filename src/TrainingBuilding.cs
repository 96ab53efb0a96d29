using System.Collections.Generic;
using UnityEngine;
using ZSerializer;

/// <summary>
/// Holds the unit prefabs this building can train and its spawn zone. If the spawn zone is not
/// assigned, it is found lazily on first request.
/// </summary>
public class TrainingBuilding : PersistentMonoBehaviour
{
    [SerializeField]
    private List<GameObject> units;
    [SerializeField]
    private GameObject spawnZone;

    /// <summary>
    /// The spawn zone is taken as the fourth child (index 3) of this transform, which must exist.
    /// </summary>
    private void AssignValues()
    {
        spawnZone = transform.GetChild(3).gameObject;
    }

    /// <summary>
    /// The index must lie within the inspector-set units list.
    /// </summary>
    public GameObject GetUnit(int index)
    {
        return units[index];
    }
    public GameObject GetSpawnZone()
    {
        if (spawnZone == null)
        {
            AssignValues();          
        }
        return spawnZone;
    }
}
