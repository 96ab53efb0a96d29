using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UIElements;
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

    bool firstLaunchOfSession;
    // Start is called before the first frame update
    void Start()
    {
        // firstLaunchOfSession is never set true here, so the video ends right away on start and
        // after a load.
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
        
    }
}
