// Stand-in for UnityEngine.Video.VideoPlayer: plain, nothing is decoded; a video plays for its length in seconds, then stops.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake = true;
        public double length;
        public double time;
        bool playing;

        public bool isPlaying => playing;

        public void Play()
        {
            time = 0;
            playing = true;
        }

        /// <summary>
        /// Stop keeps time where it is; Unity's Stop sets the time back to 0.
        /// </summary>
        public void Stop() => playing = false;

        internal override bool UpdatedByEngine => true;

        internal override void EngineEnable()
        {
            if (playOnAwake)
                Play();
        }

        internal override void EngineDisable() => playing = false;

        internal override void EngineUpdate()
        {
            if (!playing)
                return;
            time += Time.deltaTime;
            if (time >= length)
                playing = false;
        }
    }
}
