using System.Collections.Generic;

namespace Spine {
    /// <summary>
    /// Events fire in the half-open range (lastTime, time]. With lastTime 0.5 and time 1.0, an
    /// event at 1.0 fires and one at 0.5 does not. If lastTime equals time, the range is empty and
    /// nothing fires.
    /// </summary>
    public interface Timeline {
        /// <summary>Applies this timeline to the skeleton.</summary>
        /// <param name="skeleton">The skeleton to which the timeline is being applied. This provides access to the bones, slots, and other skeleton components that the timeline may change.</param>
        /// <param name="lastTime">The last time in seconds this timeline was applied. Timelines such as Spine.EventTimeline trigger only at specific times rather than every frame. In that case, the timeline triggers everything between lastTime (exclusive) and time (inclusive).</param>
        /// <param name="time">The time in seconds within the animation.</param>
        /// <param name="events">If any events are fired, they are added to this list. Can be null to ignore firing events or if the timeline does not fire events.</param>
        /// <param name="alpha">0 applies the current or setup values (depending on blend). 1 applies the timeline values. Between 0 and 1 applies values between the current or setup values and the timeline values. By adjusting alpha over time, an animation can be mixed in or out. alpha can also be useful to apply animations on top of each other (layering).</param>
        void Apply (Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha);
    }
}
