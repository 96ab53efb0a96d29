/*
 * Loads the scene group named Home, ignoring its out value.
 */
using ZSerializer;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public void LoadLastSavedScene() => ZSerialize.LoadSceneGroup("Home", out _);
}
