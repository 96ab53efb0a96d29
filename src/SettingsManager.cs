/*
 * Drives the menu and settings UI: it toggles screen panels, pauses or resumes through
 * Time.timeScale, sets mixer volumes, quality, fullscreen and resolution, loads scenes and deletes
 * ZSerialize save files. Start and OnPostLoad do the same setup: they hide the warning, set the
 * music volume and slider to -20 and sync the widgets with the current screen and quality state.
 * They also rebuild the resolution dropdown from Screen.resolutions. SetResolution later indexes
 * the cached resolutions array with the dropdown's index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using ZSerializer;

public class SettingsManager : PersistentMonoBehaviour
{
    /// <summary>
    /// Taken from this same GameObject; ReturnToMainMenu needs it to save.
    /// </summary>
    SaveManager saveManager;
    [SerializeField]
    private AudioMixer sFXAudioMixer;
    [SerializeField]
    private AudioMixer musicAudioMixer;

    [SerializeField]
    private GameObject settingsScreen;
    [SerializeField]
    private GameObject creditsScreen;
    [SerializeField]
    private GameObject keybindsScreen;
    [SerializeField]
    private GameObject helpScreen;
    [SerializeField]
    private GameObject playScreen;

    [SerializeField]
    private TMP_Dropdown resolutionDropdown;
    [SerializeField]
    private TMP_Dropdown qualityDropdown;
    [SerializeField]
    private Toggle fullScreenToggle;
    [SerializeField]
    private Slider volumeSlider;
    [SerializeField]
    private GameObject warningObject;

    /// <summary>
    /// Cached so a dropdown index can be mapped back to a Resolution; it is refilled on every Start
    /// and OnPostLoad.
    /// </summary>
    Resolution[] resolutions;
    /// <summary>
    /// Read by OnPostSave, but every assignment shown here sets it to false.
    /// </summary>
    bool goToMainMenu;
    void Start()
    {
        if(warningObject != null)
        {
            warningObject.SetActive(false);
        }
        goToMainMenu = false;
        saveManager = GetComponent<SaveManager>();
        // Writes -20 to the music mixer's exposed "Volume" parameter, and the slider is set to the
        // same value so that its position matches the mixer.
        SetMusicVolume(-20);
        volumeSlider.value = -20;
        if(fullScreenToggle != null)
        {
            fullScreenToggle.isOn = Screen.fullScreen;
        }

        if(qualityDropdown != null)
        {
            qualityDropdown.value = QualitySettings.GetQualityLevel();
        }
        resolutions = Screen.resolutions;
        if (resolutionDropdown != null)
        {
            resolutionDropdown.ClearOptions();
            List<string> options = new List<string>();

            // Stays 0 when no listed resolution matches the current one, so the dropdown then
            // shows the first entry.
            int currentResIndex = 0;

            for (int i = 0; i < resolutions.Length; i++)
            {
                // The label is the width, "x", the height, two spaces, the refresh-rate ratio's
                // text and "hz".
                string option = resolutions[i].width.ToString() + "x" + resolutions[i].height.ToString() + "  " + resolutions[i].refreshRateRatio.ToString() + "hz";
                options.Add(option);

                // Refresh rates are compared by their text. If several entries match, the last one
                // wins.
                if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height
                    && resolutions[i].refreshRateRatio.ToString() == Screen.currentResolution.refreshRateRatio.ToString())
                {
                    currentResIndex = i;
                }
            }

            // Options are added in resolutions order, so dropdown index i names resolutions[i];
            // SetResolution depends on that.
            resolutionDropdown.AddOptions(options);
            resolutionDropdown.value = currentResIndex;
            resolutionDropdown.RefreshShownValue();
        }

    }

    /// <summary>
    /// Repeats Start's setup, but also null-checks the volume slider before setting it.
    /// </summary>
    public override void OnPostLoad()
    {
        if (warningObject != null)
        {
            warningObject.SetActive(false);
        }
        goToMainMenu = false;
        saveManager = GetComponent<SaveManager>();
        SetMusicVolume(-20);
        if (volumeSlider != null)
        {
            volumeSlider.value = -20;
        }
        if (fullScreenToggle != null)
        {
            fullScreenToggle.isOn = Screen.fullScreen;
        }

        if (qualityDropdown != null)
        {
            qualityDropdown.value = QualitySettings.GetQualityLevel();
        }
        resolutions = Screen.resolutions;
        if (resolutionDropdown != null)
        {
            resolutionDropdown.ClearOptions();
            List<string> options = new List<string>();

            int currentResIndex = 0;

            for (int i = 0; i < resolutions.Length; i++)
            {
                string option = resolutions[i].width.ToString() + "x" + resolutions[i].height.ToString() + "  " + resolutions[i].refreshRateRatio.ToString() + "hz";
                options.Add(option);

                if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height
                    && resolutions[i].refreshRateRatio.ToString() == Screen.currentResolution.refreshRateRatio.ToString())
                {
                    currentResIndex = i;
                }
            }

            resolutionDropdown.AddOptions(options);
            resolutionDropdown.value = currentResIndex;
            resolutionDropdown.RefreshShownValue();
        }
    }

    /// <summary>
    /// Opening the settings panel pauses the game (timeScale 0), and closing it resumes at
    /// timeScale 1.
    /// </summary>
    public void HideShowSettingsScreen()
    {
        if (!settingsScreen.activeSelf)
        {
            if (settingsScreen != null)
            {
                settingsScreen.SetActive(true);
            }
            PauseGame();
        }
        else
        {
            settingsScreen.SetActive(false);
            ResumeGame();
        }
    }

    /// <summary>
    /// This toggle and the following ones only change visibility; they do not alter Time.timeScale.
    /// </summary>
    public void HideShowCreditsScreen()
    {
        if (!creditsScreen.activeSelf)
        {
            if (creditsScreen != null)
            {
                creditsScreen.SetActive(true);
            }
        }
        else
        {
            creditsScreen.SetActive(false);
        }
    }

    public void HideShowPlayScreen()
    {
        if (!playScreen.activeSelf)
        {
            if (playScreen != null)
            {
                playScreen.SetActive(true);
            }
        }
        else
        {
            playScreen.SetActive(false);
        }
    }

    public void HideShowKeybindScreen()
    {
        if (!keybindsScreen.activeSelf)
        {
            if (keybindsScreen != null)
            {
                keybindsScreen.SetActive(true);
            }
        }
        else
        {
            keybindsScreen.SetActive(false);
        }
    }

    public void HideShowHelpScreen()
    {
        if (!helpScreen.activeSelf)
        {
            if (helpScreen != null)
            {
                helpScreen.SetActive(true);
            }
        }
        else
        {
            helpScreen.SetActive(false);
        }
    }

    void PauseGame()
    {
        Time.timeScale = 0;
    }

    void ResumeGame()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Both volume setters write a parameter named "Volume", each on its own inspector-assigned
    /// mixer.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        musicAudioMixer.SetFloat("Volume", volume);
    }

    public void SetSFXVolume(float volume)
    {
        sFXAudioMixer.SetFloat("Volume", volume);
    }

    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
    }

    public void SetFullScreen(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
    }

    /// <summary>
    /// The index comes from the dropdown and must fall within the cached array; the current
    /// fullscreen mode is kept.
    /// </summary>
    public void SetResolution(int resolutionIndex)
    {
        Resolution resolution = resolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Reloads the active scene by its build index.
    /// </summary>
    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Hides every assigned panel but leaves Time.timeScale unchanged, so a pause started by
    /// HideShowSettingsScreen remains in effect.
    /// </summary>
    public void Return()
    {
        if (settingsScreen != null)
        {
            settingsScreen.SetActive(false);
        }
        if (creditsScreen != null)
        {
            creditsScreen.SetActive(false);
        }
        if (keybindsScreen != null)
        {
            keybindsScreen.SetActive(false);
        }
        if (helpScreen != null)
        {
            helpScreen.SetActive(false);
        }
        if (playScreen != null)
        {
            playScreen.SetActive(false);
        }
    }

    public void LoadScene(int sceneID)
    {
        SceneManager.LoadScene(sceneID);
    }
    /// <summary>
    /// Saves through SaveManager, then immediately loads build index 0.
    /// </summary>
    public void ReturnToMainMenu()
    {
        saveManager.SaveGame();
        SceneManager.LoadScene(0);
    }
    public void ReturnToMainMenuWithoutSaving()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Loads the main menu after a save only when goToMainMenu is set; nothing sets it to true, so
    /// ReturnToMainMenu loads the menu itself.
    /// </summary>
    public override void OnPostSave()
    {
        if (goToMainMenu)
        {
            SceneManager.LoadScene(0);
        }
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Deletes all save files, then hides the confirmation warning if it is assigned.
    /// </summary>
    public void DeleteAllSaveFiles()
    {
        ZSerialize.DeleteAllSaveFiles();
        Debug.Log("Save files deleted");

        if(warningObject != null)
        {
            warningObject.SetActive(false);
        }
    }
    /// <summary>
    /// Deletes only the save for the active scene's build index.
    /// </summary>
    public void DeleteSaveFile()
    {
        ZSerialize.DeleteSaveFile(SceneManager.GetActiveScene().buildIndex);
        Debug.Log("Save file deleted");
    }

    /// <summary>
    /// ShowWarning and CancelDeletionOfSaveFiles open and close the delete confirmation; both need
    /// warningObject to be assigned.
    /// </summary>
    public void ShowWarning()
    {
        warningObject.SetActive(true);
    }

    public void CancelDeletionOfSaveFiles()
    {
        warningObject.SetActive(false);
    }
}
