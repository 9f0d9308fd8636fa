/*
 * Holds the target configs as an asset and builds an id lookup on enable; the indexer reads from
 * that lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class TargetConfigAsset : ScriptableObject {

  [Serializable]
  public class CustomAttribute {
    public string name;
    public string val;
    public int intval;
  }

  [Serializable]
  public class TargetConfig : Target {
    public GameObject icon;
    public GameObject[] icons;
    public CustomAttribute[] custom;
  }

  public TargetConfig[] targets;

  [NonSerialized]
  private Dictionary<int, TargetConfig> _targetsDict;

  /// <summary>
  /// Throws KeyNotFoundException for an id not in targets; the lookup is not serialized and is
  /// rebuilt on every OnEnable.
  /// </summary>
  public TargetConfig this[int id] {
    get { return _targetsDict[id]; }
  }

  /// <summary>
  /// A later target with a duplicate id replaces the earlier one in the lookup.
  /// </summary>
  void OnEnable(){
    _targetsDict = new Dictionary<int, TargetConfig>();
    foreach (var target in targets){
      _targetsDict[target.id] = target;
    }
  }
}
