/*
 * In Awake, finds the scene's BuildingManager and adds its own GameObject to that manager's
 * buildingsList.
 */
using UnityEngine;
using ZSerializer;

public class Building : MonoBehaviour
{
    private BuildingManager buildingManager;

    void Awake()
    {
        buildingManager = FindObjectOfType<BuildingManager>();
        buildingManager.buildingsList.Add(this.gameObject);
    }
}
