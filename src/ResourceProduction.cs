/*
 * Adds a fixed amount of one resource to the scene's ResourceManager at a regular interval and
 * keeps its own tally of what it produced. The manager is found on Awake and again after a load.
 */
using System.Collections.Generic;
using UnityEngine;
using ZSerializer;

public class ResourceProduction : PersistentMonoBehaviour
{
    
    Dictionary<ResourceManager.eResources, int> resourceCount = new Dictionary<ResourceManager.eResources, int>();
    [SerializeField] private int productionAmount;
    [SerializeField] private int productionInterval;
    private float timer;
    [SerializeField] private ResourceManager.eResources resource;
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

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step: with interval 5 and a step of
        // 0.02, the timer reaches 5 after about 250 steps and the next step produces. Any leftover
        // time is dropped when the timer resets to 0.
        if (timer < productionInterval)
        {
            timer += Time.deltaTime;
            
        }
        else
        {
            resourceCount[resource] += productionAmount;
            resourceManager.resourceCount[resource] += productionAmount;
            resourceManager.totalResources[resource] += productionAmount;
            timer = 0.0f;
        }
    }
}
