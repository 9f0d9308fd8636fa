using System;

/// <summary>
/// Base of PlugConfigAsset.PlugType: the piece type's id.
/// </summary>
[Serializable]
public class PlugPrototype
{
    public int id;
}
