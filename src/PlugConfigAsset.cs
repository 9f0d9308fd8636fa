/*
 * Holds the piece types and the color and layer names as an asset. On enable it builds an id
 * lookup, which the indexer reads from, so lookups work only after OnEnable has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PlugConfigAsset : ScriptableObject {

  [Serializable]
  public class CustomAttribute {
    public string name;
    public string val;
    public int intval;
  }

  [Serializable]
  public class PlugType : PlugPrototype, IComparable {
    public GameObject[] prefabs;
    public GameObject[] destroyEffects;
    public CustomAttribute[] custom;
    /// <summary>
    /// Maps a 1-based color to an effect, clamped into range: with 3 effects, color 1 gives index
    /// 0, color 0 also gives 0, and color 5 gives Clamp(4, 0, 2) = 2. Returns null when there are
    /// no effects.
    /// </summary>
    public GameObject DestroyEffect(int color){
      if (destroyEffects != null && destroyEffects.Length > 0){
        return destroyEffects[Mathf.Clamp(color -1, 0, destroyEffects.Length - 1)];
      }
      return null;
    }
    /// <summary>
    /// Orders by id, puts any instance after null, and throws for objects that are not a PlugType.
    /// </summary>
    public int CompareTo(object obj)
    {
           if (obj == null) return 1;
           PlugType otherPlugType = obj as PlugType;
           if (otherPlugType != null)
               return this.id.CompareTo(otherPlugType.id);
           else
               throw new ArgumentException("Object is not a PlugType");
    }
  }

  public string[] colors;
  public string[] layers;
  public PlugType[] plugs;

  /// <summary>
  /// Not serialized, so it is rebuilt from plugs on every OnEnable.
  /// </summary>
  [NonSerialized]
  private Dictionary<int, PlugType> _plugsDict;

  /// <summary>
  /// Throws KeyNotFoundException for an id not in plugs.
  /// </summary>
  public PlugType this[int id] {
    get { return _plugsDict[id]; }
  }
  /// <summary>
  /// A later plug with a duplicate id replaces the earlier one in the lookup.
  /// </summary>
  void OnEnable(){
    _plugsDict = new Dictionary<int, PlugType>();
    foreach (var plug in plugs){
      _plugsDict[plug.id] = plug;
    }
  }
}
