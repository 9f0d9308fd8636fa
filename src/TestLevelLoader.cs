/*
 * Replaces entry 0 of the level config store with a level parsed from a JSON text asset and opens
 * the Level activity on it. Awake hides the scene's level object and starts ShowLevel, which
 * destroys that object, waits for the end of the frame, then reads the file named by jsonFile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Norvotor;
using FullSerializer;

public class TestLevelLoader : MonoBehaviour {

	public bool isActivityLevel = false;

	public string jsonFile = "0001-default";
	public GameObject level;

	// Use this for initialization
	void Awake() {	// 用Awake ，而不是Start，会导致程序在lv_bejewel.prefab之前被开起，从而导致ActionDispatcher.Instance不存在的问题
		level.SetActive(false);

		StartCoroutine(ShowLevel());
	}
	
	IEnumerator ShowLevel() {

		// 销毁自动加载的关卡，防止字典重复
		Destroy(level);

		yield return new WaitForEndOfFrame();

		// 读关卡文件，赋给Level
		if(!string.IsNullOrEmpty(jsonFile)) {
			TextAsset asset = (TextAsset)Resources.Load("Config/TestLevels/" + jsonFile + ".json");	// Load into memory，只能从Resources下读取文件
			string json = asset.text;
			Level levelTest = Norvotor.Json.Parse<Level> (json);
			Store configLevelsStore = App.stores ["config/levels"];
			LevelConfigStore levelConfig = (LevelConfigStore)configLevelsStore;
			Dictionary<int, Level> dict = levelConfig.data;
			// Slot 0 is overwritten so that the level 0 requested in props below opens this level.
			// With jsonFile empty, the existing entry 0 is used.
			dict [0] = levelTest;
		}
		
		fsData props = fsData.CreateDictionary ();
		props.AsDictionary ["level"] = new fsData(0);	// Main界面里，用ActivityActionCreator.LoadLevel()；现在在TestLevel里，不需要
		if (isActivityLevel) {
			props.AsDictionary ["activityLevel"] = new fsData(isActivityLevel);
		}
		ActivityActionsCreator.Push ("Level", props);	// 直接到Level的界面，将“接住”点一下这类按钮的功能省去
	}
}
