using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Video;
using ZSerializer;

/// <summary>
/// Plays the intro video and lets the player skip it with any key or mouse press.
/// </summary>
public class VideoController : PersistentMonoBehaviour
{
    [SerializeField]
    GameObject videoImage;
    [SerializeField]
    Animator animator;
    [SerializeField]
    VideoPlayer videoPlayer;

    Keyboard keyboard;
    Mouse mouse;

    // Stays true until the video first ends, so the video plays once a session.
    static bool firstLaunchOfSession = true;
    // Start is called before the first frame update
    void Start()
    {
        if (!firstLaunchOfSession)
        {
            EndVideo();
        }
        keyboard = Keyboard.current;
        mouse = Mouse.current;
    }

    public override void OnPostLoad()
    {
        if (!firstLaunchOfSession)
        {
            EndVideo();            
        }
        keyboard = Keyboard.current;
        mouse = Mouse.current;
    }

    // Update is called once per frame
    void Update()
    {
        if (videoImage.activeSelf)
        {
            if (keyboard.anyKey.wasPressedThisFrame || mouse.press.wasPressedThisFrame)
            {
                EndVideo();
            }
        }
    }
    private void EndVideo()
    {
        // Restores normal time, hides the video, triggers the "FadeIn" animation and pauses
        // playback.
        Time.timeScale = 1f;
        videoImage.SetActive(false);
        animator.SetTrigger("FadeIn");
        videoPlayer.Pause();
        firstLaunchOfSession = false;
    }
}
