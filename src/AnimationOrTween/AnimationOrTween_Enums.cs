/*
 * Declares tween options; DisableCondition reuses Direction's signs, -1 for reverse and 1 for
 * forward, with zero meaning neither.
 */
namespace AnimationOrTween {
    public enum EnableCondition {
        DoNothing,
        EnableThenPlay,
        IgnoreDisabledState
    }

    public enum DisableCondition {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1
    }

    public enum Direction {
        Reverse = -1,
        Toggle = 0,
        Forward = 1
    }
}
