using Norvotor;
using FullSerializer;
using System;

public class ClientVersionStore : PlayerPrefsStore<string>
{
	public int Major { get; private set; }

	public int Minor { get; private set; }

	public int Patch { get; private set; }

	public int Release { get; private set; }

	public const string KEY = "ClientVersion";

	public ClientVersionStore(Dispatcher d) : base(d, KEY)
	{
		// The base constructor may have loaded a stored version string; parse it so the numeric
		// parts are available at startup.
		Refesh(data);
		Register(HandleAction);
	}

	void HandleAction(int actionType, object actionData)
	{
		switch(actionType) {
		case ActionType.SET_CLIENT_VERSION:
			string version = (actionData as fsData).AsString;
			Refesh(version);
			SetData(version);
			break;
		}
	}

    void Refesh(string version)
	{
		if (string.IsNullOrEmpty (version))
			return;
		string[] vs = version.Split ('.');
		if (vs.Length != 4)
			return;
		int a;
		if (int.TryParse (vs [0], out a)) {
			Major = a;
		}
		if (int.TryParse (vs [1], out a)) {
			Minor = a;
		}
		if (int.TryParse (vs [2], out a)) {
			Patch = a;
		}
		if (int.TryParse (vs [3], out a)) {
			Release = a;
		}
	}
}
