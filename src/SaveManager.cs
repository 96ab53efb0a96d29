/*
 * Wraps scene saving and loading in a loading screen and a fade. Start hides the screen, which
 * also fades in and sets timeScale to 1, and then loads the saved scene. The pre-save and pre-load
 * overrides set the screen text, show it, fade out and set timeScale to 0; the post overrides hide
 * the screen again. The screen is found by name when it is not assigned, and SceneChanger is
 * looked up when missing.
 */
using UnityEngine;
using ZSerializer;
using TMPro;

public class SaveManager : PersistentMonoBehaviour, IZSerializable
{
    [SerializeField] private GameObject loadingScreen;
    private SceneChanger sceneChanger;
    private bool isWaiting = false;
    // Start is called before the first frame update
    async void Start()
    {
        if (loadingScreen == null)
        {
            // Falls back to a scene object of this name and only logs an error when none exists.
            loadingScreen = GameObject.Find("Img_LoadingScreen");
            if (loadingScreen == null)
            {
                Debug.LogError("no object found with name Img_LoadingScreen");
            }
        }
        // Runs before the load, so sceneChanger gets found here; EnableLoadingScreen uses
        // sceneChanger without looking it up.
        DisableLoadingScreen();
        await ZSerialize.LoadScene();
    }
    public override void OnPreLoad()
    {
        Debug.Log("preload function");
        if (loadingScreen == null)
        {
            loadingScreen = GameObject.Find("Img_LoadingScreen");
            if (loadingScreen == null)
            {
                Debug.LogError("no object found with name Img_LoadingScreen");
            }
        }
        loadingScreen.GetComponentInChildren<TMP_Text>().text = "Loading...";
        EnableLoadingScreen();
    }
    public override void OnPostLoad()
    {
        Debug.Log("Post load function");
        if (loadingScreen == null)
        {
            loadingScreen = GameObject.Find("Img_LoadingScreen");
            if (loadingScreen == null)
            {
                Debug.LogError("no object found with name Img_LoadingScreen");
            }
        }
        DisableLoadingScreen();
        sceneChanger = FindObjectOfType<SceneChanger>();
    }
    void DisableLoadingScreen()
    {
        Debug.Log("Loading screen active false");
        loadingScreen.SetActive(false);
        if (sceneChanger == null)
        {
            sceneChanger = FindObjectOfType<SceneChanger>();
        }
        sceneChanger.FadeIn();
        Time.timeScale = 1;
    }
    void EnableLoadingScreen()
    {
        Debug.Log("loading screen enabled");
        loadingScreen.SetActive(true);
        sceneChanger.FadeOut();
        // A time scale of 0 freezes the game while the screen is up, and SelectionManager also
        // stops handling input while it is 0.
        Time.timeScale = 0;
    }

    /// <summary>
    /// async void: callers cannot await the save, and its completion is only logged.
    /// </summary>
    public async void SaveGame()
    {
        await ZSerialize.SaveScene();
        Debug.Log("Scene Saved");
    }

    public override void OnPreSave()
    {
        Debug.Log("Presave function");
        if (loadingScreen == null)
        {
            loadingScreen = GameObject.Find("Img_LoadingScreen");
            if (loadingScreen == null)
            {
                Debug.LogError("no object found with name Img_LoadingScreen");
            }
        }
        loadingScreen.GetComponentInChildren<TMP_Text>().text = "Saving...";
        EnableLoadingScreen();
    }
    public override void OnPostSave()
    {
        Debug.Log("Post save function");
        DisableLoadingScreen();
    }
}
