/*
 * Animates one bone's rotation from keyframes stored as time-angle pairs in a flat array. Before
 * the first key Apply does nothing, past the last key it moves toward the last angle, and in
 * between it interpolates the two surrounding keys through the inherited curve. Angles are
 * relative to the bone's setup rotation, differences are wrapped into [-180, 180], and alpha
 * blends the result.
 */
using System.Collections.Generic;

namespace Spine
{
    public class RotateTimeline : CurveTimeline
    {
        /// <summary>
        /// Offsets from a key's time slot: the previous key's time and angle lie 2 and 1 slots
        /// earlier, and the key's own angle lies 1 slot later.
        /// </summary>
        protected const int PREV_FRAME_TIME = -2;
        protected const int PREV_FRAME_VALUE = -1;
        protected const int FRAME_VALUE = 1;

        internal int boneIndex;

        public int BoneIndex
        {
            get { return boneIndex; }
            set { boneIndex = value; }
        }

        internal float[] frames;

        public float[] Frames
        {
            get { return frames; }
            set { frames = value; }
        } // time, angle, ...

        public RotateTimeline(int frameCount)
            : base(frameCount)
        {
            frames = new float[frameCount << 1];
        }

        /// <summary> Sets the time and angle of the specified keyframe. </summary>
        public void SetFrame(int frameIndex, float time, float angle)
        {
            // e.g. key 3 stores its time at slot 6 and its angle at slot 7.
            frameIndex <<= 1;
            frames[frameIndex] = time;
            frames[frameIndex + RotateTimeline.FRAME_VALUE] = angle;
        }

        public override void Apply(
            Skeleton skeleton,
            float lastTime, float time,
            List<Event> firedEvents,
            float alpha)
        {
            float[] frames = this.frames;
            if (time < frames[0])
                return; // Time is before first frame.

            Bone bone = skeleton.bones[boneIndex];

            if (time >= frames[frames.Length - 2])
            {
                // Time is after last frame.
                float amount =
                    bone.data.rotation +
                    frames[frames.Length - 1] -
                    bone.rotation;

                // e.g. setup 10, last angle 350 and current 0 give 360, which wraps to 0, so the
                // bone stays put instead of spinning a full turn.
                while (amount > 180)
                    amount -= 360;
                while (amount < -180)
                    amount += 360;

                bone.rotation += amount * alpha;
                return;
            }

            // Interpolate between the last frame and the current frame.
            int frameIndex = Animation.binarySearch(frames, time, 2);
            float lastFrameValue = frames[frameIndex + PREV_FRAME_VALUE];
            float frameTime = frames[frameIndex];
            // Fraction of the way from the previous key to this one: previous time 1.0, key time
            // 2.0 and time 1.25 give 1 - (-0.75 / -1) = 0.25.
            float percent =
                1
                - ((time - frameTime) /
                    (frames[frameIndex + PREV_FRAME_TIME] - frameTime));
            // Curves are indexed by the earlier key of the segment, so time slot 4 (key 2) uses
            // curve 1.
            percent = GetCurvePercent((frameIndex >> 1) - 1,
                percent < 0 ? 0 :
                (percent > 1 ? 1 :
                    percent));

            float amount2 =
                frames[frameIndex + RotateTimeline.FRAME_VALUE] - lastFrameValue;

            // Wrapping makes a step from 170 to -170 a 20-degree turn through 180 instead of a
            // 340-degree sweep back.
            while (amount2 > 180)
                amount2 -= 360;
            while (amount2 < -180)
                amount2 += 360;

            amount2 =
                bone.data.rotation +
                (lastFrameValue + amount2 * percent) -
                bone.rotation;
            while (amount2 > 180)
                amount2 -= 360;
            while (amount2 < -180)
                amount2 += 360;

            bone.rotation += amount2 * alpha;
        }
    }
}
