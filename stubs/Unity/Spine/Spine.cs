// Stand-in for the Spine C# runtime: skeleton data whose animations are made on first lookup (1 s long unless Duration is set) and an AnimationState that plays, queues and reports them by name; nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
    public class Event { }
    public class AtlasPage { }
    public class BoneData { public float rotation; }
    public class Bone { public BoneData data; public float rotation; }

    public class Animation
    {
        internal Animation(string name) { Name = name; }
        public string Name { get; }
        public float Duration { get; set; } = 1f;

        public static int binarySearch(float[] values, float target, int step)
        {
            int low = 1, high = values.Length / step - 1;
            while (low < high)
            {
                int mid = (low + high) / 2;
                if (values[mid * step] <= target) low = mid + 1; else high = mid;
            }
            return low * step;
        }
    }

    public abstract class CurveTimeline
    {
        public CurveTimeline(int frameCount) { }
        public abstract void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
        /// <summary>
        /// Always linear here, and the constructor keeps no curve data; Spine's version applies the
        /// frame's stepped or Bézier curve.
        /// </summary>
        public float GetCurvePercent(int frameIndex, float percent) => percent;
    }

    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public Animation FindAnimation(string animationName)
        {
            // An unknown name makes and caches a new animation, so this never gives null; Spine's
            // FindAnimation returns null, and SetAnimation then throws ArgumentException.
            if (!animations.TryGetValue(animationName, out var found)) animations[animationName] = found = new Animation(animationName);
            return found;
        }
    }

    public class Skeleton
    {
        public List<Bone> bones = new List<Bone>();
        public Skeleton(SkeletonData data) { Data = data; }
        public SkeletonData Data { get; }
    }

    public delegate void StartEndDelegate(AnimationState state, int trackIndex);
    public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

    public class TrackEntry
    {
        internal TrackEntry next;
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Time { get; set; }
        public float Delay { get; set; }
        public event StartEndDelegate Start, End;
        public event CompleteDelegate Complete;
        internal void OnStart(AnimationState s) => Start?.Invoke(s, TrackIndex);
        internal void OnEnd(AnimationState s) => End?.Invoke(s, TrackIndex);
        internal void OnComplete(AnimationState s, int n) => Complete?.Invoke(s, TrackIndex, n);
    }

    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        public SkeletonData Data { get; }
        public event StartEndDelegate Start, End;
        public event CompleteDelegate Complete;

        public AnimationState(SkeletonData data) { Data = data; }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = NewEntry(trackIndex, animationName, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = NewEntry(trackIndex, animationName, loop);
            var last = GetCurrent(trackIndex);
            if (last == null) { SetCurrent(trackIndex, entry); return entry; }
            while (last.next != null) last = last.next;
            // A delay of zero or less adds the last queued entry's duration; Spine also subtracts
            // the mix time, which this stub does not keep.
            entry.Delay = delay <= 0 ? delay + last.Animation.Duration : delay;
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex) => SetCurrent(trackIndex, null);

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
        }

        /// <summary>
        /// delta is used as given; Spine's AnimationState and TrackEntry scale it by their
        /// TimeScale, and this stub poses no bones.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var current = tracks[i];
                if (current == null) continue;
                float before = current.Time, duration = current.Animation.Duration;
                current.Time += delta;
                bool done = current.Time >= duration;
                if (current.Loop ? duration > 0 && (int)(before / duration) < (int)(current.Time / duration) : done && before < duration)
                {
                    int count = duration > 0 ? (int)(current.Time / duration) : 1;
                    current.OnComplete(this, count);
                    Complete?.Invoke(this, i, count);
                    if (tracks[i] != current) continue;
                }
                var next = current.next;
                if (next != null && current.Time >= next.Delay)
                {
                    next.Time = current.Time - next.Delay;
                    SetCurrent(i, next);
                }
                else if (next == null && !current.Loop && done) ClearTrack(i);
            }
        }

        TrackEntry NewEntry(int trackIndex, string animationName, bool loop) =>
            new TrackEntry { TrackIndex = trackIndex, Animation = Data.FindAnimation(animationName), Loop = loop };

        void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index) tracks.Add(null);
            var old = tracks[index];
            tracks[index] = entry;
            if (old != null) { old.OnEnd(this); End?.Invoke(this, index); }
            if (entry != null) { entry.OnStart(this); Start?.Invoke(this, index); }
        }
    }
}
