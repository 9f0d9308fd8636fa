using System;

/// <summary>
/// Level definition from levels.json and activity_level.json, keyed by its level number.
/// </summary>
[Serializable]
public class Level
{
    public int level;
}
