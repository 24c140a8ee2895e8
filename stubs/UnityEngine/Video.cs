// Stand-in for Unity's video player, not the player: a clip is a blank placeholder with a name and
// a length. A playing VideoPlayer advances its time and frame with the game's frames and raises
// loopPointReached at the clip's end; Prepare raises prepareCompleted; time and frame can be set to
// seek.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public VideoClip(string name, double length)
        {
            this.name = name;
            this.length = length;
        }

        public double length { get; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        // The placeholder clips play at this rate.
        private const double FrameRate = 30.0;

        public delegate void EventHandler(VideoPlayer source);

        private readonly Dictionary<ushort, float> volumes = new Dictionary<ushort, float>();
        private VideoClip current;

        public event EventHandler prepareCompleted;

        public event EventHandler loopPointReached;

        public VideoClip clip
        {
            get => current;
            set
            {
                current = value;
                isPlaying = false;
                time = 0;
            }
        }

        public bool isPlaying { get; private set; }

        public double time { get; set; }

        public long frame
        {
            get => (long)(time * FrameRate);
            set => time = value / FrameRate;
        }

        public ulong frameCount => clip == null ? 0 : (ulong)(clip.length * FrameRate);

        public float playbackSpeed { get; set; } = 1f;

        public void Prepare()
        {
            if (clip != null) prepareCompleted?.Invoke(this);
        }

        public void Play() => isPlaying = clip != null;

        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        public void SetDirectAudioVolume(ushort trackIndex, float volume) => volumes[trackIndex] = volume;

        public float GetDirectAudioVolume(ushort trackIndex) => volumes.TryGetValue(trackIndex, out float volume) ? volume : 1f;

        private void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime * playbackSpeed;
            if (time >= clip.length)
            {
                time = clip.length;
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
