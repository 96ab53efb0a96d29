/*
 * In Awake, registers its GameObject as a unit with the scene's UnitManager, which ignores repeat
 * registrations.
 */
using UnityEngine;
using ZSerializer;

public class Infantry : PersistentMonoBehaviour
{
    private UnitManager unitManager;

    void Awake()
    {
        unitManager = FindObjectOfType<UnitManager>();
        unitManager.AddInfantryToLists(this.gameObject);
    }
}
