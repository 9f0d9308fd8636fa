/*
 * Saves the client version string and keeps it as four integers as well. The constructor parses
 * any stored string, and SET_CLIENT_VERSION parses the new string before it is handed to SetData.
 */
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
		string[] parts = version.Split ('.');
		if (parts.Length != 4)
			return;
		int number;
		if (int.TryParse (parts [0], out number)) {
			Major = number;
		}
		if (int.TryParse (parts [1], out number)) {
			Minor = number;
		}
		if (int.TryParse (parts [2], out number)) {
			Patch = number;
		}
		if (int.TryParse (parts [3], out number)) {
			Release = number;
		}
	}
}
