using System;

/// <summary>
/// Base of TargetConfigAsset.TargetConfig: the target's id.
/// </summary>
[Serializable]
public class Target
{
    public int id;
}
