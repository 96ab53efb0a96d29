// Stand-in for Unity's VideoPlayer (UnityEngine.Video): no video is decoded, the player only keeps
// whether it is playing or paused.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        bool playing, paused;

        public bool isPlaying => playing;
        public bool isPaused => paused;

        public void Play() { playing = true; paused = false; }
        public void Pause() { playing = false; paused = true; }
        public void Stop() { playing = false; paused = false; }
    }
}
