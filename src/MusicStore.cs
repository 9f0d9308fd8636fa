/*
 * Persists the music on/off flag and starts or stops background music when the flag is switched.
 */
using Norvotor;
using FullSerializer;

public class MusicStore:PlayerPrefsStore<bool>
{
	public const string KEY = "Music";
	public MusicStore( Dispatcher d) : base(d,KEY) {
		Load (true);
		Register (HandleAction);
	}

	void HandleAction (int t, object d)
	{
		switch (t) {
		case ActionType.MUSIC_SWITCH:
			var data = d as fsData;
			// The flag is saved first, then playback is changed to match it.
			SetData (data.AsBool);
			if (data.AsBool) {
				App.app.PlayBGM ();
			} else {
				App.app.StopBGM ();
			}
			break;
		}
	}
}
