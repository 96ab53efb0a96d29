/*
 * This keeps the building lists and runs blueprint placement. SpawnBlueprintBuilding compares
 * resource counts to the chosen entry's costs, instantiates its prefab with the BuildingProgress
 * visuals hidden, and opens the building screen. While those visuals stay hidden, Update moves the
 * blueprint to the mouse point on layer 7, rotates it on R and destroys it on Escape. A left click
 * where BuildingProgress allows building deducts the costs and shows the visuals, which ends
 * placement. RemoveFromAllLists drops an object from every list that holds it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using ZSerializer;

public class BuildingManager : PersistentMonoBehaviour
{
    private GameObject blueprintBuildingInstance;
    private int blueprintInstanceID;
    private GameObject blueprintBuildingVisuals;

    /// <summary>
    /// This is the list AgroRange scans when enemy units look for buildings to attack.
    /// </summary>
    [HideInInspector] public List<GameObject> buildingsList = new List<GameObject>();

    public List<GameObject> settlements = new List<GameObject>();

    [HideInInspector] public List<GameObject> EnemySettlement = new List<GameObject>();
    /// <summary>
    /// This is the index of the blueprint now being placed; Update reads it to charge the right
    /// costs on the click.
    /// </summary>
    int buildingId = 0;
    private ResourceManager resourceManager;
    private UiManager uiManager;

    /// <summary>
    /// These are per-building costs and the prefab. An entry's index in buildings is the ID passed
    /// to SpawnBlueprintBuilding.
    /// </summary>
    [Serializable]
    public struct Buildings
    {
        public int woodCost;
        public int foodCost;
        public int stoneCost;

        public GameObject building;
    }
    public List<Buildings> buildings;

    Keyboard keyboard; //for keyboard changes

    void Awake()
    {
        keyboard = Keyboard.current;
        resourceManager = GetComponent<ResourceManager>();
        uiManager = GetComponent<UiManager>();
    }

    public override void OnPostLoad()
    {
        keyboard = Keyboard.current;
        resourceManager = GetComponent<ResourceManager>();
        uiManager = GetComponent<UiManager>();
    }

    /// <summary>
    /// A settlement that is already listed is ignored, so repeated calls add it once.
    /// </summary>
    public void AddEnemySettlementToList(GameObject enemySettlement)
    {
        if (!EnemySettlement.Contains(enemySettlement))
        EnemySettlement.Add(enemySettlement);
    }

    public void RemoveFromAllLists(GameObject gameObject)
    {
        if (EnemySettlement.Contains(gameObject))
        {
            EnemySettlement.Remove(gameObject);
        }
        if (settlements.Contains(gameObject))
        {
            settlements.Remove(gameObject);
        }
        if (buildingsList.Contains(gameObject))
        {
            buildingsList.Remove(gameObject);
        }
    }
    /// <summary>
    /// Costs are only checked here. They are deducted in Update when placement is confirmed, so
    /// cancelling with Escape costs nothing. buildingID must be a valid index into buildings.
    /// </summary>
    public void SpawnBlueprintBuilding(int buildingID)
    {
        if (resourceManager.resourceCount[ResourceManager.eResources.wood] >= buildings[buildingID].woodCost
             && resourceManager.resourceCount[ResourceManager.eResources.food] >= buildings[buildingID].foodCost
             && resourceManager.resourceCount[ResourceManager.eResources.stone] >= buildings[buildingID].stoneCost)
        {
            buildingId = buildingID;

            // A blueprint still being placed is replaced by the new one.
            if (blueprintBuildingInstance != null && blueprintBuildingVisuals.activeSelf == false)
            {
                Destroy(blueprintBuildingInstance);
            }
            blueprintBuildingInstance =
                Instantiate(buildings[buildingID].building);
            blueprintBuildingVisuals =
                blueprintBuildingInstance.GetComponent<BuildingProgress>().Visuals;
            // Hidden visuals are the "still placing" state that Update tests each frame.
            blueprintBuildingVisuals.SetActive(false);
            blueprintInstanceID = buildingID;

            uiManager.ShowBuildingScreen();
        }
        else
        {
            Debug.Log("Not enough resources");
        }
    }

    void Update()
    {
        if (blueprintBuildingInstance != null && blueprintBuildingVisuals.activeSelf == false)
        {
            // GetMouseButton is true while the button is held, not only on the press frame.
            if (Input.GetMouseButton(0) &&
                blueprintBuildingInstance.GetComponent<BuildingProgress>().GetIsAllowedToBuild())
            {
                resourceManager.resourceCount[ResourceManager.eResources.wood] -= buildings[buildingId].woodCost;
                resourceManager.resourceCount[ResourceManager.eResources.food] -= buildings[buildingId].foodCost;
                resourceManager.resourceCount[ResourceManager.eResources.stone] -= buildings[buildingId].stoneCost;

                blueprintBuildingVisuals.SetActive(true);
            }
            else if (blueprintBuildingVisuals.activeSelf == false)
            {
                RaycastHit hit;

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                // The mask 1 << 7 limits hits to layer 7, up to 50000 units away. A miss leaves
                // the blueprint where it was.
                if (Physics.Raycast(ray, out hit, 50000f, 1 << 7))
                {
                    blueprintBuildingInstance.transform.position = hit.point;
                    blueprintBuildingInstance.GetComponent<BuildingProgress>().UpdateYPosition();
                }

                // After Destroy the field compares equal to null, so Update stops handling it.
                if (keyboard.escapeKey.wasPressedThisFrame)
                {
                    Destroy(blueprintBuildingInstance);
                }

                if (keyboard.rKey.wasPressedThisFrame)
                {
                    blueprintBuildingInstance.GetComponent<BuildingProgress>().RotateBPVisuals();
                }
            }
        }
    }
}
