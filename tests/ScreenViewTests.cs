/*
 * Checks the view components: cameras and widths fitted to the screen's aspect, sprites that wrap
 * their content, guide masks, commands fired by UI triggers, config assets indexed by id, the FPS
 * counter and floating words. The screen size comes from environment variables and the resource
 * root can be moved; Dispose puts both back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norvotor;
using UnityEngine;
using Xunit;

public class ScreenViewTests : EngineTest
{
	/// <summary>
	/// Read at construction so that Dispose can restore whatever the environment held before.
	/// </summary>
	readonly string screenWidth = Environment.GetEnvironmentVariable("UNITY_SCREEN_WIDTH");
	readonly string screenHeight = Environment.GetEnvironmentVariable("UNITY_SCREEN_HEIGHT");
	readonly string resources = Resources.rootPath;

	public override void Dispose()
	{
		Environment.SetEnvironmentVariable("UNITY_SCREEN_WIDTH", screenWidth);
		Environment.SetEnvironmentVariable("UNITY_SCREEN_HEIGHT", screenHeight);
		Resources.rootPath = resources;
		base.Dispose();
	}

	static void SetScreen(int width, int height)
	{
		Environment.SetEnvironmentVariable("UNITY_SCREEN_WIDTH", width.ToString());
		Environment.SetEnvironmentVariable("UNITY_SCREEN_HEIGHT", height.ToString());
	}

	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	static T Widget<T>(GameObject go, int width, int height, Vector3 position) where T : UIWidget
	{
		var w = go.AddComponent<T>();
		w.width = width;
		w.height = height;
		go.transform.localPosition = position;
		return w;
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-4f, expected + " != " + actual);
	}

	[Fact]
	public void ScreenFittingKeepsTheDesignWidthAndSpritesWrapTheirContent()
	{
		// The scales follow the screen's width-to-height ratio divided by 0.5625: here 0.5 /
		// 0.5625 ≈ 0.889 for Shrink, while the camera's default size 5 grows to 5.625. Expand
		// leaves the scale at 1 on this tall screen.
		SetScreen(720, 1440);
		var cam = new GameObject("Main Camera").AddComponent<Camera>();
		cam.gameObject.AddComponent<FitCameraSizeToScreenAspect>();
		var shrink = new GameObject("Shrink").AddComponent<FitWidthToScreenAspect>();
		var untouched = new GameObject("Untouched").AddComponent<FitWidthToScreenAspect>();
		untouched.strategy = FitWidthToScreenAspect.FitStrategy.Expand;
		var content = new GameObject("Content");
		// A spans −50..50 by −20..20 and B spans 70..130 by 20..80, so the content is 180 × 100.
		// With padding, 200.7 becomes 200 and 110 stays 110, so the fraction is dropped.
		Widget<UIWidget>(Child(content, "A"), 100, 40, Vector3.zero);
		Widget<UISprite>(Child(content, "B"), 60, 60, new Vector3(100, 50, 0));
		var frame = Widget<UISprite>(new GameObject("Frame"), 10, 10, Vector3.zero);
		var envelop = frame.gameObject.AddComponent<EnvelopSprite>();
		envelop.targetRoot = content.transform;
		envelop.paddingWidth = 20.7f;
		envelop.paddingHeight = 10;
		// Transposed, the content's height of 100 becomes this sprite's width, and with
		// resizeHeight off its height stays 10.
		var turned = Widget<UISprite>(new GameObject("Turned"), 10, 10, Vector3.zero);
		var transposed = turned.gameObject.AddComponent<EnvelopSprite>();
		transposed.targetRoot = content.transform;
		transposed.transpose = true;
		transposed.resizeHeight = false;
		Engine.Frame();
		Assert.Equal(5.625f, cam.orthographicSize, 4);
		AssertNear(Vector3.one * 0.888889f, shrink.transform.localScale);
		Assert.Equal(Vector3.one, untouched.transform.localScale);
		Assert.Equal((200, 110), (frame.width, frame.height));
		Assert.Equal((100, 10), (turned.width, turned.height));

		SetScreen(720, 1080);
		// At 720 × 1080 the Expand width fitter with keepAspect off stretches only x, by 0.667 /
		// 0.5625 ≈ 1.185.
		cam.gameObject.AddComponent<FitCameraSizeToScreenAspect>().strategy = FitCameraSizeToScreenAspect.FitStrategy.Expand;
		var expand = new GameObject("Expand").AddComponent<FitWidthToScreenAspect>();
		expand.strategy = FitWidthToScreenAspect.FitStrategy.Expand;
		expand.keepAspect = false;
		Engine.Frame();
		Assert.Equal(4.746094f, cam.orthographicSize, 4);
		AssertNear(new Vector3(1.185185f, 1, 1), expand.transform.localScale);
	}

	[Fact]
	public void GuideMasksCoverTheirTargetFadeInAndFadeOutOnWillDestroy()
	{
		// The inner mask covers the target at its position, 2 units larger on each side (200 × 80
		// becomes 204 × 84), at depth −99, and starts inactive with its collider off.
		var target = Widget<UIWidget>(new GameObject("Target"), 200, 80, new Vector3(30, -40, 0)).gameObject;
		var inner = new GameObject("Inner").AddComponent<InnerMaskView>();
		inner.anchorTarget = target;
		var hammer = Widget<UISprite>(new GameObject("Hammer"), 50, 50, new Vector3(5, 6, 0));
		hammer.transform.localScale = Vector3.one * 2;
		var outerGo = new GameObject("Outer");
		var outerWidget = outerGo.AddComponent<UIWidget>();
		outerWidget.alpha = 0;
		var outer = outerGo.AddComponent<OutMaskView>();
		outer.anchorTarget = target;
		outer.hammerHight = hammer.gameObject;
		Engine.Frame();

		var innerWidget = inner.GetComponent<UIWidget>();
		Assert.False(inner.gameObject.activeSelf);
		Assert.False(inner.GetComponent<BoxCollider2D>().enabled);
		Assert.True(outer.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal((-99, 204, 84), (innerWidget.depth, innerWidget.width, innerWidget.height));
		Assert.Equal((204, 84), (outerWidget.width, outerWidget.height));
		AssertNear(target.transform.position, inner.transform.position);
		// The outer mask's first child is a copy of the hammer with the same position and scale.
		// The original is hidden at alpha 0 while the copy shows, and destroying the outer mask
		// sets the original back to 1.
		var copy = outerGo.transform.GetChild(0);
		AssertNear(hammer.transform.position, copy.position);
		AssertNear(hammer.transform.localScale, copy.localScale);
		Assert.Equal((0f, 1f), (hammer.alpha, copy.GetComponent<UISprite>().alpha));

		// The outer mask fades in from 0 to 0.45 over about 15 frames; WillDestroy then fades both
		// masks to 0 within 13 frames.
		Engine.Frames(5);
		Assert.InRange(outerWidget.alpha, 0.1f, 0.3f);
		Engine.Frames(10);
		Assert.Equal(0.45f, outerWidget.alpha, 4);
		outer.WillDestroy();
		inner.gameObject.SetActive(true);
		inner.WillDestroy();
		Engine.Frames(6);
		Assert.InRange(innerWidget.alpha, 0.3f, 0.7f);
		Engine.Frames(7);
		Assert.Equal((0f, 0f), (outerWidget.alpha, innerWidget.alpha));
		UnityEngine.Object.Destroy(outerGo);
		Engine.Frame();
		Assert.Equal(1f, hammer.alpha);
	}

	static EventDelegate Run(MonoBehaviour command) => new EventDelegate(command, "Perform");

	[Fact]
	public void TriggersRunTheirWiredCommandsAndActivityCommandsDriveTheStack()
	{
		StartGame();
		var cam = App.app.uiCamera = new GameObject("UICamera").AddComponent<Camera>();
		var root = new GameObject("Panel");
		// On the first frame StartUITrigger calls Perform on each command: hint is shown, busy
		// hidden and flag toggled off; A is enabled, B disabled and C toggled off. The shake ends
		// within 10 frames, and fx, destroyed after 0.5 s, survives 11 frames but is gone by 16.
		GameObject hint = Child(root, "Hint", false), busy = Child(root, "Busy"), flag = Child(root, "Flag"), fx = Child(root, "Fx");
		var buttons = new[] { "A", "B", "C" }.Select(n => Child(root, n).AddComponent<UIButton>()).ToArray();
		buttons[0].enabled = false;
		var enable = root.AddComponent<EnableBehaviourCommand>();
		enable.script = buttons[0];
		var disable = root.AddComponent<DisableBehaviourCommand>();
		disable.script = buttons[1];
		var toggle = root.AddComponent<ToggleBehaviourCommand>();
		toggle.script = buttons[2];
		var destroy = fx.AddComponent<DestroyGameObjectCommand>();
		destroy.delay = 0.5f;
		var shake = root.AddComponent<ShakeCameraCommand>();
		var push = root.AddComponent<PushActivityCommand>();
		push.activityName = "Tip";
		// Only one Tip is pushed: the forceOnline command adds no second screen and instead shows
		// a label under the UI camera.
		var online = root.AddComponent<PushActivityCommand>();
		online.activityName = "Tip";
		online.forceOnline = true;
		root.AddComponent<StartUITrigger>().onStart = new MonoBehaviour[] { hint.AddComponent<ActiveGameObjectCommand>(),
			busy.AddComponent<DeactiveGameObjectCommand>(), flag.AddComponent<ToggleGameObjectCommand>(), enable, disable, toggle,
			destroy, shake, push, online }.Select(Run).ToList();
		// Destroying root fires this trigger, whose pop closes Tip and leaves Login.
		root.AddComponent<OnDestroyUITrigger>().onDestroy = new List<EventDelegate> { Run(root.AddComponent<PopActivityCommand>()) };

		Engine.Frame();
		Assert.Equal((true, false, false), (hint.activeSelf, busy.activeSelf, flag.activeSelf));
		Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.enabled));
		Assert.NotEqual(Vector3.zero, cam.transform.localPosition);
		Engine.Frames(10);
		Assert.Equal(Vector3.zero, cam.transform.localPosition);
		Assert.True(fx != null);
		Assert.Single(Find("App").transform.Cast<Transform>(), t => t.name == "Tip");
		Assert.Equal("连接失败", cam.GetComponentInChildren<UILabel>().text);
		Engine.Frames(5);
		Assert.True(fx == null);

		UnityEngine.Object.Destroy(root);
		Engine.Frames(5);
		Assert.Null(Find("App/Tip"));
		Assert.NotNull(Find("App/Login"));
	}

	[Fact]
	public void ConfigAssetsFromResourcesIndexTheirEntriesById()
	{
		Resources.rootPath = dir;
		Directory.CreateDirectory(Path.Combine(dir, "Config"));
		// Plug id 3 appears twice, and the indexer returns the later entry, plugs[2]; an unknown
		// id throws KeyNotFoundException, and Array.Sort orders plugs by id.
		File.WriteAllText(Path.Combine(dir, "Config", "Plugs.asset"), "{\"type\":\"PlugConfigAsset\",\"fields\":{\"colors\":[\"red\"]," +
			"\"plugs\":[{\"id\":3},{\"id\":1,\"custom\":[{\"name\":\"layer\",\"intval\":2}]},{\"id\":3}]}}");
		File.WriteAllText(Path.Combine(dir, "Config", "Targets.asset"), "{\"type\":\"TargetConfigAsset\",\"fields\":{\"targets\":[{\"id\":5},{\"id\":2}]}}");
		var assets = new AssetsStore(new Dispatcher());

		var plugs = assets.LoadConfigAsset<PlugConfigAsset>("Plugs");
		Assert.Equal(2, plugs[1].custom[0].intval);
		Assert.Same(plugs.plugs[2], plugs[3]);
		Assert.Throws<KeyNotFoundException>(() => plugs[7]);
		Array.Sort(plugs.plugs);
		Assert.Equal(new[] { 1, 3, 3 }, plugs.plugs.Select(p => p.id));
		GameObject first = new GameObject("first"), last = new GameObject("last");
		plugs[1].destroyEffects = new[] { first, last };
		// With two effects, arguments 0 and 1 both give the first and 2 or higher give the last.
		Assert.Equal(new[] { first, first, last, last }, new[] { 0, 1, 2, 9 }.Select(plugs[1].DestroyEffect));

		var targets = assets.LoadConfigAsset<TargetConfigAsset>("Targets");
		Assert.Same(targets.targets[0], targets[5]);
		Assert.Same(targets.targets[1], targets[2]);
	}

	[Fact]
	public void FpsCounterShowsTheFrameRateAtTheTopLeftOnlyWhileSwitchedOn()
	{
		// The counter stays blank until the StartShowFPS preference is 1, and blanks again on the
		// frame after it is set to 0. It sits at the camera view's top-left corner: y is the
		// default size 5 and x is −5 × 0.5625.
		new GameObject("Main Camera").AddComponent<Camera>();
		var go = new GameObject("FPS");
		var fps = go.AddComponent<FPS>();
		fps.tm = go.AddComponent<TextMesh>();
		Engine.Frames(40);
		Assert.Equal("", fps.tm.text);
		AssertNear(new Vector3(-2.8125f, 5f, 0f), go.transform.position);

		PlayerPrefs.SetInt("StartShowFPS", 1);
		Engine.Frames(60);
		Assert.StartsWith("FPS: ", fps.tm.text);
		// Frames are stepped at 30 per second, so the shown rate is 30.
		Assert.Equal(30f, float.Parse(fps.tm.text.Substring(5)), 2);
		PlayerPrefs.SetInt("StartShowFPS", 0);
		Engine.Frame();
		Assert.Equal("", fps.tm.text);
	}

	[Fact]
	public void FlapWordsAppearUnderTheUICameraAndALaterCallReusesThePrefab()
	{
		StartGame();
		var cam = App.app.uiCamera = new GameObject("UICamera").AddComponent<Camera>();
		var button = new GameObject("Hint");
		var view = button.AddComponent<FlapWordsView>();
		view.words = "体力不足";
		// The click calls ShowWords, which puts a label under the UI camera. App.ShowFlapWords
		// adds a second label with no frame in between, and both are gone after 60 frames.
		button.AddComponent<UIButton>().onClick.Add(new EventDelegate(view, "ShowWords"));
		button.SendMessage("OnClick");
		Engine.Frames(3);
		Assert.Equal(new[] { "体力不足" }, cam.GetComponentsInChildren<UILabel>().Select(l => l.text));

		App.ShowFlapWords("再来一次");
		Assert.Equal(new[] { "体力不足", "再来一次" }, cam.GetComponentsInChildren<UILabel>().Select(l => l.text));
		Engine.Frames(60);
		Assert.Equal(0, cam.transform.childCount);
	}
}
