using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZSerializer;

public class EndGame : PersistentMonoBehaviour
{
    [SerializeField] GameObject endGameScreen;
    [SerializeField] TMP_Text titleText;
    [SerializeField] TMP_Text descriptionText;

    SettingsManager settingsManager;

    void Start()
    {
     settingsManager = FindObjectOfType<SettingsManager>();   
    }

    public void LoseGame()
    {
        // The save is deleted before the screen shows, so a finished game can't be continued.
        DeleteSaveFiles();

        // Time stops to freeze units and the camera behind the end screen.
        Time.timeScale = 0;
        titleText.color = Color.red;
        titleText.text = "You lost";
        descriptionText.text = "The enemies have destroyed your longhouse and you had to retreat.";
        endGameScreen.SetActive(true);
    }

    public void WinGame()
    {
        DeleteSaveFiles();

        Time.timeScale = 0;
        titleText.color = Color.green;
        titleText.text = "Victory";
        descriptionText.text = "You've succesfully conquered Midgard!";
        endGameScreen.SetActive(true);
    }

    void DeleteSaveFiles()
    {
        //when starting a new game, but already have a save file. The settingsmanager loaded from the save file is different from the one created by the spawn, via the actual settingsmanager not being destroyed on start.
        if (settingsManager == null)
        {
            // The cached SettingsManager may be the one from the save rather than the live one, so
            // it is looked up again if it has been destroyed.
            settingsManager = FindObjectOfType<SettingsManager>();
        }

        settingsManager.DeleteSaveFile();
    }
}
