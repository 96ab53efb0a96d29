using System.Collections.Generic;
using UnityEngine;
using ZSerializer;

/// <summary>
/// A harvestable node holding a single resource type, destroyed once it is emptied.
/// </summary>
public class Resource : PersistentMonoBehaviour
{
	[SerializeField]
	private ResourceManager.eResources resource;
	private Dictionary<ResourceManager.eResources, int> resourceCount = new Dictionary<ResourceManager.eResources, int>();
	[SerializeField]
	private int initialResourceAmount;
	private ResourceManager resourceManager;

	private void Awake()
	{
		resourceManager = FindObjectOfType<ResourceManager>();
		resourceCount.Add(resource, initialResourceAmount);
	}

	public override void OnPostLoad()
	{
		resourceManager = FindObjectOfType<ResourceManager>();
		// Guards against adding the same key twice, which would throw, when Awake has already
		// filled the dictionary.
		if(!resourceCount.ContainsKey(resource))
		{
			resourceCount.Add(resource, initialResourceAmount);
		}
	}

	//gets the current resource type of the object (to help handle what resource we deposit)
	public ResourceManager.eResources GetResourceType()
	{
		return resource;
	}

	public void Harvest(int harvestAmount)
	{
		//how much units can take of the resource
		resourceCount[resource] -= harvestAmount;
		// The count can go below zero; an overdraw is still credited in full to the harvester.
		if(resourceCount[resource] <= 0)
		{
			Destroy(gameObject);
		}
	}
}
