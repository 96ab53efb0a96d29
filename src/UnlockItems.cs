/*
 * Tracks which UI buttons are unlocked, reading power from ResourceManager every frame and
 * unlocking items at fixed thresholds. SetUIActive then shows the unlocked buttons and hides the
 * rest. isUnlocked and uiButtons are paired by index, and unlocks are never reversed.
 */
using System.Collections.Generic;
using UnityEngine;
using ZSerializer;

public class UnlockItems : PersistentMonoBehaviour
{    
    /// <summary>
    /// The index matches uiButtons; Update writes indices 1 to 6, so at least seven entries are
    /// needed.
    /// </summary>
    [SerializeField]
    private List<bool> isUnlocked = new List<bool>();
    [SerializeField]
    private List<GameObject> uiButtons = new List<GameObject>();

    private ResourceManager resourceManager;
    /// <summary>
    /// Caches the last value read, which Update overwrites every frame.
    /// </summary>
    private int power;
    // Start is called before the first frame update
    void Start()
    {
        resourceManager = GetComponent<ResourceManager>();
    }

    public override void OnPostLoad()
    {
        resourceManager = GetComponent<ResourceManager>();
    }

    // Update is called once per frame
    void Update()
    {
        power = resourceManager.GetPower();

        // Every threshold passed unlocks its item, so power 600 unlocks 5 down to 1.
        if(power > 1000)
        {
            UnlockItem(6);
        }
        if (power > 500)
        {
            UnlockItem(5);
        }
        if (power > 400)
        {
            UnlockItem(4);
        }
        if (power > 300)
        {
            UnlockItem(3);
        }
        if (power > 200)
        {
            UnlockItem(2);
        }
        if (power > 100)
        {
            UnlockItem(1);
        }
    }

    /// <summary>
    /// isUnlocked must have at least as many entries as uiButtons, or the indexer throws.
    /// </summary>
    public void SetUIActive()
    {
        for (int i = 0; i < uiButtons.Count; i++)
        {
            if (isUnlocked[i])
            {
                uiButtons[i].SetActive(true);
            }
            else
            {
                uiButtons[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only ever sets true, so an item stays unlocked even if power later drops.
    /// </summary>
    public void UnlockItem(int index)
    {
        isUnlocked[index] = true;
    }    
}
