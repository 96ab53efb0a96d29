/*
 * Keeps the player's current stock of wood, food and stone, the lifetime totals of each, and a
 * power score derived from those totals, and shows all four on text fields every frame. Producers
 * and storages add to both dictionaries directly and call MakeDictionary to fill in the same three
 * keys. Starting resources are added once on a fresh start, while after a load the saved
 * dictionaries are kept.
 */
using System.Collections.Generic;
using UnityEngine;
using ZSerializer;
using TMPro;

public class ResourceManager : PersistentMonoBehaviour
{
    public enum eResources
    {
        wood,
        food,
        stone,
    }

    /// <summary>
    /// Current stock per resource; other components write to it directly.
    /// </summary>
    public Dictionary<eResources, int> resourceCount = new Dictionary<eResources, int>();
    /// <summary>
    /// Lifetime totals, only ever added to, which keeps power from dropping.
    /// </summary>
    public Dictionary<eResources, int> totalResources = new Dictionary<eResources, int>();
    [NonZSerialized]
    [SerializeField] private TMP_Text woodCounter;
    [NonZSerialized]
    [SerializeField] private TMP_Text foodCounter;
    [NonZSerialized]
    [SerializeField] private TMP_Text stoneCounter;
    [NonZSerialized]
    [SerializeField] private TMP_Text powerCounter;
    [SerializeField] private int startingWood = 1000;
    [SerializeField] private int startingFood = 0;
    [SerializeField] private int startingStone = 1000;

    [SerializeField] private int power;

    /// <summary>
    /// Set by OnPostLoad; when true, Start leaves the loaded counts alone instead of filling keys
    /// and adding starting resources again.
    /// </summary>
    bool isNotFirstStartup = false;
    void Start()
    {
        if (!isNotFirstStartup)
        {
            MakeDictionary(resourceCount);
            MakeDictionary(totalResources);
            AddStartingResources();
        }
        
    }

    public override void OnPostLoad()
    {
        isNotFirstStartup = true;
    }

    void Update()
    {
        // Integer division: totals of 1000 wood, 0 food and 1000 stone give power 200. All three
        // keys are read here, so both dictionaries must already have been filled by
        // MakeDictionary.
        power = (totalResources[eResources.wood] + totalResources[eResources.food] + totalResources[eResources.stone])/10;
        
        woodCounter.text = resourceCount[eResources.wood].ToString();
        foodCounter.text = resourceCount[eResources.food].ToString();
        stoneCounter.text = resourceCount[eResources.stone].ToString();
        powerCounter.text = power.ToString();
    }

    /// <summary>
    /// Adds any missing key with 0, keeps existing counts, and returns the same instance so callers
    /// can assign the result.
    /// </summary>
    public Dictionary<eResources, int> MakeDictionary(Dictionary<eResources, int> dictionary)
    {
        if (!dictionary.ContainsKey(eResources.wood))
        {
            dictionary.Add(eResources.wood, 0);
        }
        if (!dictionary.ContainsKey(eResources.food))
        {
            dictionary.Add(eResources.food, 0);
        }
        if (!dictionary.ContainsKey(eResources.stone))
        {
            dictionary.Add(eResources.stone, 0);
        }
        return dictionary;
    }

    void AddStartingResources()
    {
        // Added to both the stock and the lifetime totals, so starting resources also count
        // towards power.
        resourceCount[eResources.wood] += startingWood;
        resourceCount[eResources.food] += startingFood;
        resourceCount[eResources.stone] += startingStone;
        totalResources[eResources.wood] += startingWood;
        totalResources[eResources.food] += startingFood;
        totalResources[eResources.stone] += startingStone;
    }

    public int GetPower()
    {
        return power;
    }
}
