/*
 * Drives fade-in and fade-out through triggers on this object's Animator, which it fetches on
 * Start and again after a load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ZSerializer;

public class SceneChanger : PersistentMonoBehaviour
{
    [SerializeField] private Animator animator;
    int levelToLoad;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }
    public override void OnPostLoad()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Logs every frame while the fadeout parameter reads true.
        if (animator.GetBool("fadeout"))
        {
            Debug.Log("Fadeout: " + animator.GetBool("fadeout"));
        }
    }

    public void FadeToLevel(int levelIndex)
    {
        // Stored on the component, then the fade-out starts.
        levelToLoad = levelIndex;
        FadeOut();
    }

    public void FadeIn()
    {
        // Clearing a pending fadeout trigger first keeps an earlier fade-out request from firing
        // after the fade-in.
        animator.ResetTrigger("fadeout");
        animator.SetTrigger("FadeIn");
        Debug.Log("Fade in animation");
    }

    public void OnFadeComplete()
    {
        Debug.Log("Fade  out complete, loading scene");
    }

    public void FadeOut()
    {
        animator.SetTrigger("fadeout");
        Debug.Log("fade out animation");
    }
}
