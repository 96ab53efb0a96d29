/*
 * Takes resource deposits and credits them both to its own tally and to the scene's
 * ResourceManager, which it looks up on Awake and again after a load.
 */
using System.Collections.Generic;
using UnityEngine;
using ZSerializer;

public class ResourceStorage : PersistentMonoBehaviour
{
    Dictionary<ResourceManager.eResources, int> resourceCount = new Dictionary<ResourceManager.eResources, int>();
    private ResourceManager resourceManager;

    void Awake()
    {
        resourceManager = GameObject.FindObjectOfType<ResourceManager>();
        resourceCount = resourceManager.MakeDictionary(resourceCount);
    }

    public override void OnPostLoad()
    {
        resourceManager = GameObject.FindObjectOfType<ResourceManager>();
        resourceCount = resourceManager.MakeDictionary(resourceCount);
    }

    void Update()
    {
    }

    /// <summary>
    /// Also raises the manager's lifetime totals, so every deposit adds to power. The type must be
    /// one of the three keys that MakeDictionary adds.
    /// </summary>
    public void DepositResources(ResourceManager.eResources resourceType, int resourceAmount)
    {
        resourceCount[resourceType] += resourceAmount;
        resourceManager.resourceCount[resourceType] += resourceAmount;
        resourceManager.totalResources[resourceType] += resourceAmount;
        Debug.Log(resourceAmount.ToString() + " of " + resourceType.ToString() + "deposited");

    }
}
