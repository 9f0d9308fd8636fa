using UnityEngine;

public class FPS : MonoBehaviour {

	int _frameCount = 0 ;
	float _time = 0;
	public TextMesh tm;
	// Use this for initialization
	void Start () {
		Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		transform.position = new Vector3( v.x , -v.y , v.z);
		_frameCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		int showFps = PlayerPrefs.GetInt("StartShowFPS");
		if(showFps == 1)
		{
			if(_frameCount ==  0)
			{
				_time = Time.realtimeSinceStartup;
			}
			
			// Averages over the 29 intervals between 30 frames using real time, so timeScale has no
			// effect. For example, frames 1/60 s apart show 60.
			if(++_frameCount >= 30)
			{
				float nowTime = Time.realtimeSinceStartup;
				float fps= (_frameCount - 1)/ (nowTime - _time);
				tm.text = string.Format("FPS: {0}",fps);
				_time = nowTime;
				_frameCount = 0;
			}
		}
		else
		{
			// Clears the text only once after the display is switched off.
			if(tm.text != string.Empty)
			{
				_frameCount = 0;
				tm.text = string.Empty;
			}
		}
	}
}
