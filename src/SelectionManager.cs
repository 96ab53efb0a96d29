/*
 * Turns mouse and keyboard input into a unit selection, a single selected building or boat, and
 * orders for the selected units. Update sends a left press to LeftMouseButtonPressed, which
 * raycasts layer 6 to pick or clear objects and starts a drag. While the mouse is away from the
 * drag start, SelectUnitsInDraggingBox rebuilds the selection from a viewport box that OnGUI
 * draws. A right press gives orders through the Movement, ResourceHarvesting, Build, Attack and
 * Garrison components. UnitManager, UiManager and BuildingManager are taken from this same object,
 * and selectable objects need a SelectionUI.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.InputSystem;
using System.Linq;
using UnityEngine.EventSystems;
using ZSerializer;

public class SelectionManager : PersistentMonoBehaviour
{
    /// <summary>
    /// Units currently selected, kept free of duplicates; it changes only through SelectUtil,
    /// Deselect and RemoveFromSelection.
    /// </summary>
    List<GameObject> SelectedUnits = new List<GameObject>();

    /// <summary>
    /// True from a left press until release or a paused frame; OnGUI draws the box only while it is
    /// set.
    /// </summary>
    bool isDraggingMouseBox = false;
    Keyboard keyboard = Keyboard.current;
    Mouse mouse = Mouse.current;
    [SerializeField] GraphicRaycaster graphicRaycaster;
    [SerializeField] PointerEventData pointerEventData;
    [SerializeField] EventSystem eventSystem;
    /// <summary>
    /// The one building or boat whose selection circle is shown, or null.
    /// </summary>
    GameObject selectedBuilding;

    UnitManager unitManager;
    UiManager uiManager;
    BuildingManager buildingManager;
    /// <summary>
    /// Mouse position at the left press, which is one corner of the drag box.
    /// </summary>
    Vector3 dragStartPosition;

    void Start()
    {
        mouse = Mouse.current;
        keyboard = Keyboard.current;
        unitManager = GetComponent<UnitManager>();
        uiManager = GetComponent<UiManager>();
        buildingManager = GetComponent<BuildingManager>();
    }

    public override void OnPostLoad()
    {
        mouse = Mouse.current;
        keyboard = Keyboard.current;
        unitManager = GetComponent<UnitManager>();
        uiManager = GetComponent<UiManager>();
        buildingManager = GetComponent<BuildingManager>();
    }

    void Update()
    {
        // While the game is paused the drag is cancelled, so no box is drawn and no input is
        // handled.
        if(Time.timeScale == 0)
        {
            isDraggingMouseBox = false;
            return;
        }
        // A drag ends wherever the button is released, over UI elements too.
        if (mouse.leftButton.wasReleasedThisFrame)
        {
            isDraggingMouseBox = false;
        }
        // Presses over UI are ignored, but the release check above has already ended any drag.
        if(EventSystem.current.IsPointerOverGameObject() == true)
        {
            return;
        }
        if (mouse.leftButton.wasPressedThisFrame)
        {
            LeftMouseButtonPressed();
        }

        // The box runs only once the mouse has left its start point; a plain click would otherwise
        // test units against an empty box and deselect them, undoing the click selection.
        if (isDraggingMouseBox && dragStartPosition != Input.mousePosition)
        {
            SelectUnitsInDraggingBox();
        }

        if (SelectedUnits.Count > 0)
        {
            if (keyboard.escapeKey.wasPressedThisFrame)
            {
                DeselectAllUnits();
            }
            // This runs after LeftMouseButtonPressed in the same frame. The unmasked ray reports
            // the nearest collider, so the units stay selected unless that nearest hit is on layer
            // 7.
            if (mouse.leftButton.wasPressedThisFrame)
            {
                Ray clickRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
            
               if(Physics.Raycast(clickRay, out hit, 100000)){
             
                    if(hit.collider.gameObject.layer == 7){
                        DeselectAllUnits();
                    }
                }
            }
            
            if (mouse.rightButton.wasPressedThisFrame)
            {
                SetTarget();
            }
        }

    }

    private void LeftMouseButtonPressed()
    {
        isDraggingMouseBox = true;
        dragStartPosition = Input.mousePosition;

        

        Ray clickRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(clickRay, out hit, 1000000, 1 << 6))
        {
            // Layer 6 colliders sit on a child object, so the parent is what gets compared with
            // the manager lists; a layer 6 collider with no parent would throw here.
            GameObject hitObject = hit.transform.parent.gameObject;
            //check if building and show ui
            if (hitObject.GetComponent<UIType>() != null)
            {
                uiManager.ShowUI(hitObject.GetComponent<UIType>().GetUIType());
                // Only buildings and boats take the single building slot: the unit selection is
                // cleared and the circle moves from the old object to this one.
                if (buildingManager.buildingsList.Contains(hitObject) || unitManager.Boats.Contains(hitObject))
                {
                    DeselectAllUnits();
                    if (selectedBuilding != null)
                    {
                        selectedBuilding.GetComponent<SelectionUI>().HideSelectionCircle();
                    }
                    selectedBuilding = hitObject;
                    selectedBuilding.GetComponent<SelectionUI>().SetSelectionCircleActive();
                }
            }
            else
            {
                uiManager.DeselectAllObjectUI();
                if (selectedBuilding != null)
                {
                    selectedBuilding.GetComponent<SelectionUI>().HideSelectionCircle();
                    selectedBuilding = null;
                }
            }

            
            // Checked after the UI step, so a unit with a UIType both opens its UI and is
            // selected.
            if (unitManager.Units.Contains(hitObject))
            {
                ClickedOnUnit(hitObject);
            }
            
        }
        else
        {
            // With no layer 6 hit, a UI raycast at the cursor decides whether the click went to
            // the interface; only when no UI element is hit does a layer 7 hit clear the object UI
            // and the selected building.
            pointerEventData = new PointerEventData(eventSystem);
            //set mouse position
            pointerEventData.position = mouse.position.value;


            List<RaycastResult> results = new List<RaycastResult>();

            if(graphicRaycaster == null)
            {
                // Looked up in the scene when not assigned in the Inspector.
                graphicRaycaster = FindObjectOfType<GraphicRaycaster>();
            }
            graphicRaycaster.Raycast(pointerEventData, results);

            if (results.Count == 0)
            {
                RaycastHit groundHit;
                if(Physics.Raycast(clickRay, out groundHit, 100000))
                {
                    if (groundHit.collider.gameObject.layer == 7)
                    {
                        uiManager.DeselectAllObjectUI();
                        if (selectedBuilding != null)
                        {
                            selectedBuilding.GetComponent<SelectionUI>().HideSelectionCircle();
                            selectedBuilding = null;
                        }
                    }  
                }
                
            }
        }
    }

    /// <summary>
    /// Picks an order from what the cursor points at. A layer 6 hit sets the Movement target of
    /// every selected unit, then gives one task by the first component found, in the order
    /// Resource, BuildingProgress, Enemy, UnitCapacity, so an object with several of these gets
    /// only the first order. Failing that, a layer 7 hit sends the units to the hit point.
    /// </summary>
    private void SetTarget()
    {
        Ray clickRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(clickRay, out hit, 10000, 1 << 6))
        {
            Debug.Log("Object hit with raycast");
            GameObject hitObject = hit.transform.parent.gameObject;
            foreach(GameObject unit in SelectedUnits)
            {
                // Movement is used without a null check, so every selected unit needs one.
                unit.GetComponent<Movement>().SetTarget(hitObject);
            }
            if (hitObject.GetComponent<Resource>())
            {
                Debug.Log("Resource targeted");
                foreach (GameObject unit in SelectedUnits)
                {
                    if(unit.GetComponent<ResourceHarvesting>() != null)
                    {
                        unit.GetComponent<ResourceHarvesting>().SetTarget(hitObject);
                    }
                    // The components cleared in this branch and the next two are called without
                    // null checks, so the selected units are expected to have them.
                    unit.GetComponent<Build>().SetTarget(null);
                    unit.GetComponent<Attack>().SetTarget(null);
                    unit.GetComponent<Garrison>().SetTarget(null);
                    
                }
            }
            else if (hitObject.GetComponent<BuildingProgress>() != null)
            {
                Debug.Log("Building Targeted");
                foreach (GameObject unit in SelectedUnits)
                {
                    if (unit.GetComponent<Build>()!= null)
                    {
                        unit.GetComponent<Build>().SetTarget(hitObject);
                    }
                    unit.GetComponent<ResourceHarvesting>().SetTarget(null);
                    unit.GetComponent<Attack>().SetTarget(null);
                    unit.GetComponent<Garrison>().SetTarget(null);
                }
            }
            else if(hitObject.GetComponent<Enemy>() != null)
            {
                Debug.Log("Enemy targeted");
                Debug.Log("amount of selected units: " + SelectedUnits.Count.ToString());
                foreach (GameObject unit in SelectedUnits)
                {
                    if (unit.GetComponent<Attack>() != null)
                    {
                        unit.GetComponent<Attack>().SetTarget(hitObject);
                    }
                    unit.GetComponent<ResourceHarvesting>().SetTarget(null);
                    unit.GetComponent<Build>().SetTarget(null);
                    unit.GetComponent<Garrison>().SetTarget(null);
                    if(unit.GetComponent<SFXManager>() != null)
                    {
                        unit.GetComponent<SFXManager>().PlayGameSoundEffect(3);
                    }
                    
                }
            }
            else if(hitObject.GetComponent<UnitCapacity>() != null)
            {
                Debug.Log("Boat targeted");
                foreach(GameObject unit in SelectedUnits)
                {
                    // This branch checks each component, so units that lack some of them still get
                    // the rest cleared.
                    if (unit.GetComponent<Garrison>() != null)
                    {
                        unit.GetComponent<Garrison>().SetTarget(hitObject);
                    }
                    if(unit.GetComponent<ResourceHarvesting>() != null)
                    {
                        unit.GetComponent<ResourceHarvesting>().SetTarget(null);
                    }
                    if (unit.GetComponent<Attack>()!=null)
                    {
                        unit.GetComponent<Attack>().SetTarget(null);
                    }
                    if (unit.GetComponent<Build>() != null)
                    {
                        unit.GetComponent<Build>().SetTarget(null);
                    }
                }
                //garrison units in boat
            }
            else
            {
                Debug.Log("No action for object hit");
            }
        }
        else if(Physics.Raycast(clickRay, out hit, 10000, 1 << 7))
        {
            
            // Loops over a copy, so the selection list can change during the loop without breaking
            // enumeration.
            foreach (GameObject unit in SelectedUnits.ToList())
            {
                if (unit.GetComponent<Movement>() != null)
                {
                    Debug.Log("Unit destination set: " + hit.point.ToString());
                    unit.GetComponent<Movement>().SetTarget(null);
                    unit.GetComponent<Movement>().SetDestination(hit.point);
                }
                if (unit.GetComponent<ResourceHarvesting>() != null)
                {
                    unit.GetComponent<ResourceHarvesting>().SetTarget(null);
                }
                if (unit.GetComponent<Build>() != null)
                {
                    unit.GetComponent<Build>().SetTarget(null);
                }
                if (unit.GetComponent<Attack>() != null)
                {
                    unit.GetComponent<Attack>().SetTarget(null);
                }
                if (unit.GetComponent<Garrison>() != null)
                {
                    unit.GetComponent<Garrison>().SetTarget(null);
                }
            }
                
        }
    }

    private void DeselectAllUnits()
    {
        // A copy is needed because Deselect removes from SelectedUnits, and changing a List while
        // enumerating it throws.
        foreach(GameObject unit in SelectedUnits.ToList())
        {
            Deselect(unit);
        }
    }

    private void ClickedOnUnit(GameObject unit)
    {
        // Either shift key counts and is read through UnityEngine.Input.
        Select(unit, true, Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift));
    }

    private void SelectUtil(GameObject unit)
    {
        if (SelectedUnits.Contains(unit))
        {
            return;
        }
        SelectedUnits.Add(unit);
        unit.GetComponent<SelectionUI>().SetSelectionCircleActive();
    }

    /// <summary>
    /// Three modes. Without singleClick, as the drag box calls it, the unit is added and nothing is
    /// removed. A click without shift replaces the selection, and a shift-click toggles the unit.
    /// With A and B selected, clicking C gives {C}, while shift-clicking B gives {A}.
    /// </summary>
    public void Select(GameObject unit, bool singleClick = false, bool holdingShift = false)
    {
        if (!singleClick)
        {
            SelectUtil(unit);
            
        }
        else if(!holdingShift)
        {
            foreach(GameObject obj in SelectedUnits.ToList())
            {
                Deselect(obj);
            }
            SelectUtil(unit);
        }
        else
        {
            if (!SelectedUnits.Contains(unit))
            {
                SelectUtil(unit);
            }
            else
            {
                Deselect(unit);
            }
        }
        
    }

    public void Deselect(GameObject unit)
    {
        // Units that are not selected are ignored, so callers need no prior check.
        if (!SelectedUnits.Contains(unit))
        {
            return;
        }
        
        SelectedUnits.Remove(unit);
        unit.GetComponent<SelectionUI>().HideSelectionCircle();
    }

    /// <summary>
    /// Each unit in UnitManager.Units is selected when its viewport point lies inside the bounds
    /// and deselected otherwise, so shift has no effect on a box. Viewport z is the distance in
    /// front of the camera, so units behind it or past the far plane are never inside. A box from
    /// viewport (0.2, 0.3) to (0.6, 0.7) with near 0.3 and far 1000 contains a unit at (0.4, 0.5,
    /// 20).
    /// </summary>
    private void SelectUnitsInDraggingBox()
    {
        uiManager.DeselectAllObjectUI();
        Bounds selectionBounds = DrawSelectionBox.GetViewportBounds(Camera.main, dragStartPosition, Input.mousePosition);
        
        GameObject[] allUnits = unitManager.Units.ToArray();
        bool hasBeenFound = false;
        foreach(GameObject unit in allUnits)
        {
            hasBeenFound = selectionBounds.Contains(Camera.main.WorldToViewportPoint(unit.transform.position));

            if (hasBeenFound)
            {
                Select(unit);

            }
            else
            {
                Deselect(unit);

            }

        }
    }

    public GameObject GetSelectedObject()
    {
        // Null when no building or boat is selected.
        return selectedBuilding;
    }

    void OnGUI()
    {
        if (isDraggingMouseBox)
        {
            var rect = DrawSelectionBox.GetScreenRect(dragStartPosition, Input.mousePosition);

            // Fill at 20 percent alpha with a one-pixel opaque border, both in the same green.
            DrawSelectionBox.DrawScreenRect(rect, new Color(0.5f, 1f, 0.4f, 0.2f));
            DrawSelectionBox.DrawScreenRectBorder(rect, 1, new Color(0.5f, 1f, 0.4f));
        }
    }

    /// <summary>
    /// Unlike Deselect, this leaves the selection circle as it is and only drops the unit from the
    /// list.
    /// </summary>
    public void RemoveFromSelection(GameObject unit)
    {
        if (SelectedUnits.Contains(unit))
        {
            SelectedUnits.Remove(unit);
        }
        
    }
}
