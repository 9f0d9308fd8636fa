/*
 * Keeps the access token and the refresh token as two separately saved strings, each loaded at
 * construction and replaced by its own dispatcher action. LoginTokenConfig declares the same pair
 * as one serializable object.
 */
using Norvotor;
using System;
using FullSerializer;

[fsObject]
public class LoginTokenConfig
{
	public string accessToken;
	public string accessRefreshToken;
}

public class AccessTokenStore : PlayerPrefsStore<string>
{
	public const string KEY = "AccessToken";

	public AccessTokenStore(Dispatcher d) : base(d, KEY)
	{
		Load();
		Register(HandleAction);
	}

	void HandleAction(int actionType, object actionData)
	{
		switch (actionType) {
		case ActionType.SET_ACCESS_TOKEN:
			// The payload for this action is the token string itself.
			string accessToken = (actionData as fsData).AsString;
			SetData(accessToken);
			break;
		}
	}
}

public class AccessRefreshTokenStore : PlayerPrefsStore<string>
{
	public const string KEY = "AccessRefreshToken";

	public AccessRefreshTokenStore(Dispatcher d) : base(d, KEY)
	{
		Load();
		Register(HandleAction);
	}

	private void HandleAction(int actionType, object actionData)
	{
		switch(actionType) {
		case ActionType.SET_ACCESS_REFRESH_TOKEN:
			// Unlike the access token, this payload is a dictionary, and the token is read from
			// its accessRefreshToken key, which must be present.
			var dict = (actionData as fsData).AsDictionary;
			var accessRefreshToken = dict[DataKey.accessRefreshToken].AsString;
			SetData(accessRefreshToken);
			break;
		}
	}
}
