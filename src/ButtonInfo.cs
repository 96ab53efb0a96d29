/*
 * Resets nodes and saves the level under levelParent as levelName. It then rebuilds the UI list
 * with one button per saved level, which loads that level when clicked.
 */
using UnityEngine;
using ZSerializer;

public class ButtonInfo : MonoBehaviour
{
    public string levelName;
    public Transform levelParent;

    //function that is hooked up to the button on the editor
    public void SaveLevel()
    {
        FindObjectOfType<NodeSpawner>().ResetNodes();
        ZSerialize.SaveLevel(levelName, levelParent);

        UIManager uiManager = FindObjectOfType<UIManager>();
        uiManager.DestroyAllButtons();

        var allLevels = ZSerialize.GetLevelNames();
        // The loop variable hides the levelName field, and each lambda captures its own
        // iteration's name.
        foreach (var levelName in allLevels)
        {
            uiManager.CreateButton(levelName, transform, () =>
            {
                ZSerialize.LoadLevel(levelName, levelParent, true);
            });
        }

    }

    public void SetLevelName(string name)
    {
        this.levelName = name;
    }

}
