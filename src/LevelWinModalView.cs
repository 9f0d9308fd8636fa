/*
 * Holds the win modal's share, rank, score, star, effect and return labels, and attaches
 * LevelWinModalViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class LevelWinModalView : Norvotor.View {
	public WeChatShares weChatShares;
	public GameObject levelRankPanel;
	public UILabel title;
	public UILabel score;
	public GameObject[] stars;
	public GameObject effects;
	public GameObject returnEnergyLabel;
	public GameObject returnCoinLabel;
	public float waitTime = 0.48f;
	/// <summary>
	/// The default effect offset is 12 on y and zero on x and z.
	/// </summary>
	public Vector3 effectPos = new Vector3 (0, 12, 0);
	
	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelWinModalViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
