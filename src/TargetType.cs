/// <summary>
/// Three target kinds with explicit values 0, 1 and 2.
/// </summary>
public enum TargetType {
    ReachAmount = 0,
    Eliminate = 1,
    Time = 2
}
