/*
 * Fills a tooltip with the wood, food and stone cost of the unit or building at index ID, read
 * from UnitManager.units when isUnit is set and from BuildingManager.buildings otherwise. The
 * panel stays hidden until the pointer enters this element and hides again when it leaves. Start
 * and OnPostLoad run the same setup, so the labels and hidden state are rebuilt after loading.
 * Each counter is optional and left untouched when unassigned.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using ZSerializer;

public class ExtraInfo : PersistentMonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField]
	private GameObject infoObject;
	private BuildingManager buildingManager;
	private UnitManager unitManager;
	[SerializeField]
	private TMP_Text woodCounter;
	[SerializeField]
	private TMP_Text foodCounter;
	[SerializeField]
	private TMP_Text stoneCounter;

	/// <summary>
	/// Indexes the list chosen by isUnit, so it must be within that list's range.
	/// </summary>
	[SerializeField]
	private int ID;
	[SerializeField]
	private bool isUnit;

	private void Start()
	{
		if(isUnit)
		{
			unitManager = FindObjectOfType<UnitManager>();
			if (woodCounter != null)
			{
				woodCounter.text = unitManager.units[ID].woodCost.ToString();
			}

			if (foodCounter != null)
			{
				foodCounter.text = unitManager.units[ID].foodCost.ToString();
			}
			if (stoneCounter != null)
			{
				stoneCounter.text = unitManager.units[ID].stoneCost.ToString();
			}
		}
		else
		{
			buildingManager = FindObjectOfType<BuildingManager>();
			if (woodCounter != null)
			{
				woodCounter.text = buildingManager.buildings[ID].woodCost.ToString();
			}

			if (foodCounter != null)
			{
				foodCounter.text = buildingManager.buildings[ID].foodCost.ToString();
			}
			if (stoneCounter != null)
			{
				stoneCounter.text = buildingManager.buildings[ID].stoneCost.ToString();
			}
		}

		if (infoObject != null)
		{
			// Hides the panel at startup so it only appears on hover.
			infoObject.SetActive(false);
		}
	}

	public override void OnPostLoad()
	{
		if (isUnit)
		{
			unitManager = FindObjectOfType<UnitManager>();
			if (woodCounter != null)
			{
				woodCounter.text = unitManager.units[ID].woodCost.ToString();
			}

			if (foodCounter != null)
			{
				foodCounter.text = unitManager.units[ID].foodCost.ToString();
			}
			if (stoneCounter != null)
			{
				stoneCounter.text = unitManager.units[ID].stoneCost.ToString();
			}
		}
		else
		{
			buildingManager = FindObjectOfType<BuildingManager>();
			if (woodCounter != null)
			{
				woodCounter.text = buildingManager.buildings[ID].woodCost.ToString();
			}

			if (foodCounter != null)
			{
				foodCounter.text = buildingManager.buildings[ID].foodCost.ToString();
			}
			if (stoneCounter != null)
			{
				stoneCounter.text = buildingManager.buildings[ID].stoneCost.ToString();
			}
		}

		if (infoObject != null)
		{
			infoObject.SetActive(false);
		}
	}

	/// <summary>
	/// These are called by the EventSystem when the pointer enters or leaves this UI element.
	/// </summary>
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (infoObject != null)
		{
			infoObject.SetActive(true);
		}
	}
	public void OnPointerExit(PointerEventData eventData)
	{
		if (infoObject != null)
		{
			infoObject.SetActive(false);
		}
	}
}
