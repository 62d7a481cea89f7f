// Stand-in for UnityEngine.Playables.PlayableDirector: plain, plays for its duration, then raises stopped.
using System;

namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        public bool playOnAwake = true;
        public double duration = 1;
        public double time;
        public DirectorUpdateMode timeUpdateMode = DirectorUpdateMode.GameTime;
        public PlayState state { get; private set; }

        [field: NonSerialized]
        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            time = 0;
            state = PlayState.Playing;
        }

        public void Stop()
        {
            if (state != PlayState.Playing)
                return;
            state = PlayState.Paused;
            stopped?.Invoke(this);
        }

        internal override bool UpdatedByEngine => true;

        internal override void EngineEnable()
        {
            if (playOnAwake)
                Play();
        }

        internal override void EngineDisable() => Stop();

        internal override void EngineUpdate()
        {
            if (state != PlayState.Playing)
                return;
            time += timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (time >= duration)
            {
                time = duration;
                Stop();
            }
        }
    }
}
