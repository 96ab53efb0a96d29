/*
 * Adds its GameObject to the BuildingManager's settlements list in Awake. It can also show an
 * alert object that a coroutine hides again three seconds later.
 */
using System.Collections;
using UnityEngine;
using ZSerializer;

public class Settlement : MonoBehaviour
{
    private BuildingManager buildingManager;

    [SerializeField]
    GameObject alertObject;
    void Awake()
    {
        buildingManager = FindObjectOfType<BuildingManager>();
        buildingManager.settlements.Add(this.gameObject);
    }

    /// <summary>
    /// Acts only when the alert is hidden, so a repeat call while it is showing starts no second
    /// coroutine.
    /// </summary>
    public void ShowAlert()
    {
        if(alertObject != null)
        {
            if (!alertObject.activeSelf)
            {
                alertObject.SetActive(true);
                StartCoroutine(HideAlert());
            }
        }
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so when timeScale is 0 the alert stays visible until time
    /// runs again.
    /// </summary>
    private IEnumerator HideAlert()
    {
        yield return new WaitForSeconds(3);
        if (alertObject != null)
        {
            alertObject.SetActive(false);
        }
    }
}
