/*
 * Holds the level screen's scene references and tuning, plus runtime state kept in hidden public
 * fields, and at Start adds LevelViewLogic from the loaded main assembly. The logic component, on
 * the same GameObject, can read and update all of these fields. Target, fruit, star and modal
 * arrays are wired in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using Callavik.Promise;
using Callavik;
using MiniJSON;

public class LevelView : Norvotor.View {
  public int levelId = 1;
  public bool showLoading = true;

  /// <summary>
  /// HideInInspector fields like this one are runtime state, set while the level runs rather than
  /// in the Inspector.
  /// </summary>
  [HideInInspector]
  public bool boardInitFinish;

  public GameObject[] targetBoxes;
  public GameObject[] targetPictures;
  public UILabel[] targetLabels;
  public GameObject[] targetLabelsCompleted;

  public GameObject[] fruitBoxs;
  public GameObject[] fruitPictures;
  public UILabel[] fruitLabels;
  public GameObject[] fruitLabelsCompleted;

  public GameObject[] collectPools;

  public GameObject timeModal;
  public UILabel timeModalSecond;
  public GameObject timeModalCountdown;

  public GameObject scoreModal;
  public UILabel scoreModalScore;

  public GameObject centerPos;
  public GameObject NPC;
  public GameObject monkeyNPC;
  public GameObject bearNpc;
  public GameObject chefNpc;

  public GameObject[] animalParent;
  public GameObject[] animals;
  /// <summary>
  /// Unity does not serialize a Dictionary, so this map starts empty at runtime whatever the scene
  /// holds.
  /// </summary>
  public Dictionary<string, int> animalOwnColor = new Dictionary<string, int>();

  public GameObject desk;
  public GameObject bell;

  public GameObject stepParent;
  public UILabel stepLabel;
  public UILabel scoreLabel;
  public UILabel levelLabel;

  public ArcProgressBarController progressBarController;
  public GameObject[] stars;
  public GameObject[] starsCenter;
  [HideInInspector]
  public int smallStarCount;
  public float[] starsPercent;
  /// <summary>
  /// With the defaults, starsRotateA times starsRotateMaxVDuration equals starsRotateMaxV: 1800 ×
  /// 0.5 = 900.
  /// </summary>
  public float starsRotateA = 1800;
  public float starsRotateMaxV = 900;
  public float starsRotateMaxVDuration = 0.5f;
  [HideInInspector]
  public bool showedTargetAmounts;
  [HideInInspector]
  public bool targetAmountsChange;
  public GameObject collectStore;

  public CameraMoveVisualMiddleware cameraMoveVisual;

  public float targetKeepTime = 3;
  public bool isActivityLevel;
  public GameBoardView boardView;

  public LevelGuideVisualMiddleware levelGuideVisual;

  [HideInInspector]
  public int continueTimes;

  [HideInInspector]
  public string enterEventId;

  public bool updatePercent;
  public float percentIncreaseSpeed = 0.8f;
  public float targetWaitShakeDuration;
  /// <summary>
  /// The NGUI delegate lists start empty and are hidden from the Inspector, so they get their
  /// entries at runtime.
  /// </summary>
  [HideInInspector]
  public List<EventDelegate> willHide = new List<EventDelegate>();
  [HideInInspector]
  public List<EventDelegate> didShow = new List<EventDelegate>();
  [HideInInspector]
  public List<int> startItemIds = new List<int>();

  [HideInInspector]
  public int scoreTarget;

  public AudioClip oneSound;
  public AudioClip twoSound;
  public AudioClip threeSound;

  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelViewLogic");
    gameObject.AddComponent(logicType);
  }
}
