using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZSerializer;

/// <summary>
/// Worker loop: gather from harvestPoint until the inventory is full, then carry the load to the
/// nearest ResourceStorage.
/// </summary>
public class ResourceHarvesting : PersistentMonoBehaviour
{
	[SerializeField]
	private GameObject harvestPoint;
	private GameObject depositPoint;
	[SerializeField]
	private float harvestRange;
	[SerializeField]
	private float depositRange;
	[SerializeField]
	private float resourceHarvestingInterval = 2;
	private float timer;
	[SerializeField]
	private int harvestAmount;
	private Dictionary<ResourceManager.eResources, int> resourceCount =
		new Dictionary<ResourceManager.eResources, int>();
	[SerializeField]
	private int maxResources;
	[SerializeField]
	private int resourcesInInventory;
	private ResourceManager resourceManager;
	private Movement movement;
	private HumanAnimation humanAnimation;
	private SFXManager sfxManager;
	private float timeTillDamage;

	private void Awake()
	{
		movement = GetComponent<Movement>();
		humanAnimation = GetComponent<HumanAnimation>();
		sfxManager = GetComponent<SFXManager>();

		if (humanAnimation != null)
		{
			timeTillDamage = humanAnimation.GetTimeTillDamage();
		}
		resourceManager = FindObjectOfType<ResourceManager>();
		// Fills in a key for every resource type; the += in HarvestResources relies on those keys
		// being present.
		resourceCount = resourceManager.MakeDictionary(resourceCount);
	}

	public override void OnPostLoad()
	{
		movement = GetComponent<Movement>();
		humanAnimation = GetComponent<HumanAnimation>();
		sfxManager = GetComponent<SFXManager>();

		if (humanAnimation != null)
		{
			timeTillDamage = humanAnimation.GetTimeTillDamage();
		}
		resourceManager = FindObjectOfType<ResourceManager>();
		resourceCount = resourceManager.MakeDictionary(resourceCount);
	}


	void Update()
	{
		//run regardless

		//add a timer on the harvesting
		if (timer < resourceHarvestingInterval)
		{
			timer += Time.deltaTime; //increases the timer
		}

		//only if we have a target to harvest on
		if (harvestPoint != null)
		{
			//only if we have room for the harvest
			if (resourcesInInventory < maxResources)
			{
				//If we are within harvesting distance
				if (Vector3.Distance(transform.position, harvestPoint.transform.position) < harvestRange)
				{
					transform.LookAt(harvestPoint.transform.position, Vector3.up);
					movement.SetTarget(null);

					//Start harvesting
					//Only harvest after the timer is reached, only come in while we are within range
					if(timer >= resourceHarvestingInterval)
					{
						//Play Harvest or attack animation
						if(humanAnimation != null)
						{
							humanAnimation.PlayAttackAnimation();
						}

						//invoke the harvesting resources after the time till damage has passed, so sync animation and our doing.
						Invoke("HarvestResources", timeTillDamage);
						//the resource we harvest are added to our dictionary containing all the current resources we have.

						timer = 0;
					}
				}
				else
				{
					movement.SetTarget(harvestPoint);
				}
			}
		}

		//if our inventory is full
		if (!(resourcesInInventory < maxResources))
		{
			ResourceStorage[] resourceStorages = FindObjectsOfType<ResourceStorage>();
			GameObject newDepositPoint = null;
			// Storages 1000 or more units away are ignored; with none nearer, depositPoint becomes
			// null and the worker waits with its load.
			float nearestDistance = 1000;
			//Go through the list of all existing resource storages, find the one closest
			foreach (ResourceStorage resourceStorage in resourceStorages)
			{
				float currentDistance = Vector3.Distance(transform.position, resourceStorage.gameObject.transform.position);

				if (currentDistance < nearestDistance)
				{
					newDepositPoint = resourceStorage.gameObject;
					nearestDistance = currentDistance;
				}
			}

			depositPoint = newDepositPoint;
			// Setting the target again each frame while full keeps the path recalculating toward
			// the nearest storage.
			movement.SetTarget(depositPoint);

			//if we get to the deposit point.
			if (depositPoint != null && Vector3.Distance(transform.position, depositPoint.transform.position) < depositRange)
			{
				//For each dictionary entry to deposit resource storage -------

				//Iterate over a copy of the dictionary, since the entries are changed inside the loop
				foreach (KeyValuePair<ResourceManager.eResources, int> resource in resourceCount.ToArray())
				{
					//Deposit the item
					depositPoint.GetComponent<ResourceStorage>().DepositResources(resource.Key, resource.Value);

					//Set inventory item to 0
					resourceCount[resource.Key] = 0;
				}
				resourcesInInventory = 0;
				//After deposit, continue with harvesting.

				//set target back to harvest point
				if (harvestPoint != null)
				{
					movement.SetTarget(harvestPoint);
				}
			}
		}
	}

	public void SetTarget(GameObject target)
	{
		harvestPoint = target;
	}

	//Function for AddingResources.
	private void HarvestResources()
	{
		if (harvestPoint != null)
		{
			harvestPoint.GetComponent<Resource>().Harvest(harvestAmount);
			// The inventory can go over maxResources by up to harvestAmount less one.
			resourcesInInventory += harvestAmount;
			resourceCount[harvestPoint.GetComponent<Resource>().GetResourceType()] += harvestAmount;
			sfxManager.PlaySoundEffect(1);
		}
	}
}
