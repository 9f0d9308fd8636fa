/*
 * Persists the sound on/off flag and updates it when a SOUND_SWITCH action arrives.
 */
using Norvotor;
using FullSerializer;

public class SoundStore:PlayerPrefsStore<bool>
{
	public const string KEY = "Sound";
	public SoundStore( Dispatcher d) : base(d,KEY) {
		Load (true);
		Register (HandleAction);
	}
	
	void HandleAction (int t, object d)
	{
		switch (t) {
		case ActionType.SOUND_SWITCH:
			var data = d as fsData;
			SetData (data.AsBool);
			break;
		}
	}
}
