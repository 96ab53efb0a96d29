/*
 * Clears and fills a list of level buttons under buttonParent. Each new button gets a label, a
 * click action and a ButtonInfo holding its level name and parent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject buttonPrefab;
    public Transform buttonParent;

    public void DestroyAllButtons()
    {
        //destroy all previous buttons
        foreach (Transform child in buttonParent)
        {
            // Destroy takes effect at the end of the frame, so iterating the children here is not
            // disturbed.
            Destroy(child.gameObject);
        }
    }

    public void CreateButton(string text, Transform levelParent, UnityAction action)
    {
        //create button
        GameObject button = Instantiate(buttonPrefab, buttonParent);
        button.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = text;
        button.GetComponent<Button>().onClick.AddListener(action);
        var btnInfo = button.AddComponent<ButtonInfo>();
        btnInfo.levelName = text;
        btnInfo.levelParent = levelParent;

    }

}
