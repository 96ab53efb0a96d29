// Stand-in for Unity's VideoPlayer (UnityEngine.Video): no video is decoded, the player only keeps
// whether it is paused.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        bool paused;

        public bool isPaused => paused;

        public void Play() => paused = false;
        public void Pause() => paused = true;
    }
}
