/*
 * Registers its GameObject with the scene's UnitManager in Awake, as both a boat and a unit.
 */
using UnityEngine;

public class Boat : MonoBehaviour
{
    private UnitManager unitManager;

    void Awake()
    {
        unitManager = FindObjectOfType<UnitManager>();
        unitManager.AddBoatToLists(this.gameObject);
    }
}
