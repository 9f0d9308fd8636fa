/*
 * Drives the activity stack through dispatched route actions. It checks panel depth for stacked
 * screens, what backdrop clicks do, top and pop while a screen is closing, pushes held back until
 * a closing screen is destroyed, and the setting actions that reach their stores.
 */
using System.Collections.Generic;
using FullSerializer;
using Norvotor;
using UnityEngine;
using Xunit;

public class NavigationTests : EngineTest
{
	/// <summary>
	/// Builds an inactive prefab that carries an Activity and pushes it by name. The backdrop type
	/// decides whether a backdrop click closes the screen, and destroyDelay sets how long the
	/// screen stays in the closing state.
	/// </summary>
	static void Push(string name, Activity.BackdropType backdrop = Activity.BackdropType.CloseOnClick, float destroyDelay = 0)
	{
		var prefab = new GameObject(name);
		prefab.SetActive(false);
		var activity = prefab.AddComponent<Activity>();
		activity.backdropType = backdrop;
		activity.destroyDelay = destroyDelay;
		App.dispatcher.Dispatch(ActionType.ROUTE_PUSH, new ActivityRequest(name) { prefab = prefab });
	}

	static Activity Screen(string name)
	{
		var go = Find("App/" + name);
		return go == null ? null : go.GetComponent<Activity>();
	}

	[Fact]
	public void ASecondScreenStacksAboveWithABackdropWhoseClickReturnsToTheFirst()
	{
		StartGame();
		var shown = new List<Activity>();
		App.dispatcher.Register((t, d) => { if (t == ActionType.ACTIVITY_DID_SHOW) shown.Add((Activity)d); });
		Push("A", Activity.BackdropType.IgnoreClick);
		Push("B");
		Engine.Frames(2);
		Activity a = Screen("A"), b = Screen("B");
		Assert.Same(b, App.topActivity);
		Assert.True(b.GetComponent<UIPanel>().depth > a.GetComponent<UIPanel>().depth);

		// A uses IgnoreClick, so clicking its backdrop leaves B on top; B keeps the default
		// CloseOnClick, so its click pops B and A is on top again.
		a.backdropView.gameObject.SendMessage("OnClick");
		Engine.Frames(2);
		Assert.NotNull(Screen("B"));
		b.backdropView.gameObject.SendMessage("OnClick");
		Engine.Frames(2);
		Assert.Null(Screen("B"));
		Assert.Same(a, App.topActivity);
		Assert.Equal(new[] { a }, shown);
	}

	[Fact]
	public void TopKeepsNScreensAndIgnoresAnotherPopWhileItRuns()
	{
		StartGame();
		Push("A");
		Push("B");
		Push("C");
		Engine.Frames(2);
		// ROUTE_TOP 3 keeps Login, A and B and drops C; the Pop sent while it runs is ignored, so
		// B stays on top.
		App.dispatcher.Dispatch(ActionType.ROUTE_TOP, 3);
		ActivityActionsCreator.Pop(1);
		Engine.Frames(2);
		Assert.Null(Screen("C"));
		Assert.Same(Screen("B"), App.topActivity);
		Assert.ThrowsAny<System.Exception>(() => App.dispatcher.Dispatch(ActionType.ROUTE_TOP, 3));
	}

	[Fact]
	public void APushDuringAPopIsSpawnedOnceTheClosingScreenIsGone()
	{
		StartGame();
		Push("A", destroyDelay: 0.5f);
		Engine.Frames(2);
		ActivityActionsCreator.Pop(1);
		// A lingers for 0.5 s, which is 15 frames, so after 5 frames it is still closing and C is
		// held back; 20 frames later A is gone and C is spawned under Login.
		Push("C");
		Engine.Frames(5);
		Assert.True(Screen("A").closing);
		Assert.Null(Screen("C"));
		Engine.Frames(15);
		Assert.Null(Screen("A"));
		Assert.Same(Screen("Login"), Screen("C").parent);

		bool ran = false;
		App.OnNextUpdate(() => App.OnNextUpdate(() => ran = true));
		Engine.Frames(2);
		Assert.True(ran);
	}

	[Fact]
	public void SettingActionsReachTheMusicAndMailsStores()
	{
		StartGame();
		PressStart();
		SettingActionsCreator.MusicSwitch(new fsData(false));
		Assert.False(((MusicStore)App.stores["music"]).data);
		Assert.Equal("false", PlayerPrefs.GetString(MusicStore.KEY));

		SettingActionsCreator.SetMailsFromServer(Json.Parse("{\"v\":2,\"system\":[{\"id\":1,\"subject\":\"hi\",\"doneAt\":0}]}"));
		var mails = (MailsStore)App.stores["mails"];
		Assert.Equal(2, mails.data.v);
		Assert.Equal("hi", mails.data.system[0].subject);
		Assert.Equal(1, mails.unreadSystemCount);
	}
}
