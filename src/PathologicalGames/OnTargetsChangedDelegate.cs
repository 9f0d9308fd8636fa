/*
 * Callbacks for a TargetTracker's target events; only the new-detection callback returns a bool,
 * the others return nothing.
 */
namespace PathologicalGames {
    public delegate void OnTargetsChangedDelegate(TargetTracker source);
    public delegate bool OnNewDetectedDelegate(TargetTracker source, Target target);
    public delegate void OnNotDetectedDelegate(TargetTracker source, Target target);
    public delegate void OnPostSortDelegate(TargetTracker source, TargetList targets);
}
