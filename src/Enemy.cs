/*
 * In Awake, finds the scene's UnitManager and adds its own GameObject to that manager's Enemies
 * list.
 */
using UnityEngine;
using ZSerializer;

public class Enemy : PersistentMonoBehaviour
{
    [SerializeField]
    UnitManager unitManager;

    void Awake()
    {
        unitManager = FindObjectOfType<UnitManager>();
        unitManager.AddEnemyToLists(this.gameObject);
    }
}
