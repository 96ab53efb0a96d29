/*
 * Manages in-game panels. It maps eUITypes values to panel objects, hides them all on Escape,
 * shows one at a time and toggles a building screen. Before showing any panel it refreshes the
 * unlock buttons through UnlockItems. Training and unloading act on the object that
 * SelectionManager reports as selected. The managers it uses must sit on this same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using ZSerializer;

public class UiManager : PersistentMonoBehaviour
{
    private Keyboard keyboard = Keyboard.current;

    [SerializeField]
    private GameObject buildingScreen;

    private UnlockItems unlockItems;

    private UnitManager unitManager;
    private SelectionManager selectionManager;
    private ResourceManager resourceManager;

    /// <summary>
    /// Built from the two inspector lists, which are paired by index.
    /// </summary>
    public Dictionary<eUITypes, GameObject> uiObjects = new Dictionary<eUITypes, GameObject>();

    [SerializeField]
    List<GameObject> gameObjects;
    [SerializeField]
    List<eUITypes> eUITypes;

    private void Awake()
    {
        keyboard = Keyboard.current;
        buildingScreen.SetActive(false);
        unlockItems = GetComponent<UnlockItems>();
        unitManager = GetComponent<UnitManager>();
        selectionManager = GetComponent<SelectionManager>();
        resourceManager = GetComponent<ResourceManager>();
        // Pairs gameObjects[i] with eUITypes[i], so eUITypes needs at least as many entries as
        // gameObjects; a repeated type keeps the later object.
        for (int i = 0; i < gameObjects.Count; i++)
        {
            uiObjects[eUITypes[i]] = gameObjects[i];
        }
    }

    public override void OnPostLoad()
    {
        keyboard = Keyboard.current;
        if (buildingScreen != null)
        {
            buildingScreen.SetActive(false);
        }
        unlockItems = GetComponent<UnlockItems>();
        unitManager = GetComponent<UnitManager>();
        selectionManager = GetComponent<SelectionManager>();
        resourceManager = GetComponent<ResourceManager>();
        for (int i = 0; i < gameObjects.Count; i++)
        {
            uiObjects[eUITypes[i]] = gameObjects[i];
        }
    }

    /// <summary>
    /// Escape hides all panels and the building screen. Power above 200 unlocks item 0 on every
    /// frame, which does no harm because UnlockItem only sets true.
    /// </summary>
    private void Update()
    {
        if (keyboard.escapeKey.wasPressedThisFrame)
        {
            DeselectAllObjectUI();
            CloseMenus();
        }

        if(resourceManager.GetPower() > 200)
        {
            unlockItems.UnlockItem(0);
        }
    }

    /// <summary>
    /// Hides every panel first so only the requested one is visible. The type must be a key in
    /// uiObjects, or the lookup throws.
    /// </summary>
    public void ShowUI(eUITypes uiType)
    {
        DeselectAllObjectUI();
        unlockItems.SetUIActive();
        uiObjects[uiType].SetActive(true);
    }

    public void DeselectAllObjectUI()
    {
        foreach(GameObject ui in uiObjects.Values)
        {
            ui.SetActive(false);
        }
    }

    /// <summary>
    /// The selected object must be non-null. Training happens only if it has a TrainingBuilding,
    /// whose units list the index selects from.
    /// </summary>
    public void TrainInfantry(int unitIndex)
    {

        GameObject obj = selectionManager.GetSelectedObject();



        if(obj.GetComponent<TrainingBuilding>() != null)
        {
            Debug.Log(obj);
            Debug.Log(obj.GetComponent<TrainingBuilding>().GetSpawnZone());

            unitManager.SpawnUnit(obj.GetComponent<TrainingBuilding>().GetUnit(unitIndex), obj.GetComponent<TrainingBuilding>().GetSpawnZone().transform.position);
        }
    }

    public void UnloadUnits()
    {
        GameObject obj = selectionManager.GetSelectedObject();
        if(obj.GetComponent<UnitCapacity>() != null)
        {
            obj.GetComponent<UnitCapacity>().UnLoadUnits();
        }
    }

    /// <summary>
    /// Hides the object panels and then flips the building screen's visibility.
    /// </summary>
    public void ShowBuildingScreen()
    {
        DeselectAllObjectUI();
        unlockItems.SetUIActive();
        buildingScreen.SetActive(!buildingScreen.activeSelf);
    }

    public void CloseMenus()
    {
        buildingScreen.SetActive(false);
    }

}
