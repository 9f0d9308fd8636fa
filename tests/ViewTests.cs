/*
 * Exercises view components one at a time on objects built in code. These include Spine character
 * controllers, NGUI scroll helpers, a progress dial, looping decorations, animator randomizers, a
 * delayed object, sprite animation, camera shake, one-shot sounds, and bomb and piece views. Most
 * tests step frames and compare positions, active states, played animation names or recorded
 * one-shot clips. Tests that depend on the sound setting first go through StartWithSettings so the
 * stores are registered.
 */
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using Norvotor;
using UnityEngine;
using Xunit;

public class ViewTests : EngineTest
{
	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>
	/// Adds a Spine child under parent. The returned list records "track:animation" each time an
	/// animation starts, so tests can read idles on track 0 and reactions on track 1.
	/// </summary>
	static List<string> Character(GameObject parent, bool imageEnabled, bool sides = true)
	{
		var go = Child(parent, "spine");
		var played = new List<string>();
		go.AddComponent<SkeletonAnimation>().state.Start += (s, i) => played.Add(i + ":" + s.GetCurrent(i).Animation.Name);
		var c = go.AddComponent<SpineAnimationController>();
		c.hasIdle = c.hasClick = c.hasStartDrag = c.hasEndDrag = true;
		// With sides false the character has no left or right drag animations.
		c.hasStartDragLeft = c.hasStartDragRight = c.hasEndDragLeft = c.hasEndDragRight = sides;
		// imageEnabled mirrors the character. The same drag plays "right" on a mirrored character
		// and "left" on a plain one.
		c.imageEnabled = imageEnabled;
		return played;
	}

	// What NGUI's UICamera does for a drag over go: the global events and the messages to the object.
	static void Drag(GameObject go, float dx)
	{
		UICamera.onDragStart?.Invoke(go);
		go.SendMessage("OnDragStart");
		UICamera.onDrag?.Invoke(go, new Vector2(dx, 0f));
		UICamera.onDragEnd?.Invoke(go);
		go.SendMessage("OnDragEnd");
	}

	// As a player gets there: Start on the Login screen registers the stores, "sound" among them.
	void StartWithSettings()
	{
		StartGame();
		PressStart();
	}

	static string Actives(IEnumerable<GameObject> gos) => string.Concat(gos.Select(g => g.activeSelf ? "1" : "0"));

	[Fact]
	public void SpineCharacterIdlesCyclesClicksMirrorsDragsPlaysRandAndGatesItsSounds()
	{
		StartWithSettings();
		var screen = new GameObject("screen");
		var activity = screen.AddComponent<Activity>();
		var root = Child(screen, "character");
		screen.AddComponent<SpineDragController>().targets = new[] { root };
		root.AddComponent<SpineClickController>().clickAnimationCount = 3;
		root.AddComponent<SpineRandController>();
		var flipped = Character(root, true);
		var plain = Character(root, false);
		var bare = Character(root, true, false);
		var sound = root.AddComponent<SpineSoundController>();
		// With a one-second idle clip, about one idle sound plays per second, hence 19 to 21 over
		// 20 seconds.
		sound.idleClip = new AudioClip { length = 1f };
		sound.clickClip = new AudioClip { name = "click" };
		sound.startDragClip = new AudioClip { name = "start" };
		sound.endDragClip = new AudioClip { name = "end" };
		Engine.Frames(2);
		Assert.Equal(new[] { "0:idle" }, flipped);

		// Eight clicks in pairs, 31 frames apart. Only the first click of each pair starts an
		// animation, cycling click2, click3, click, click2, while all eight play the click sound.
		for (int i = 0; i < 4; i++) { root.SendMessage("OnClick"); root.SendMessage("OnClick"); Engine.Frames(31); }
		Drag(root, -5f);
		// The drag made between WillHide and DidShow plays its sounds but no animation. That is
		// why there are three start/end sound pairs and only two drag animation sets.
		activity.WillHide();
		Drag(root, 5f);
		activity.DidShow();
		Drag(root, 5f);
		string[] Reactions(List<string> played) => played.Where(a => a.StartsWith("1:") && a != "1:rand").ToArray();
		Assert.Equal(new[] { "1:click2", "1:click3", "1:click", "1:click2", "1:start drag", "1:start drag right", "1:end drag right", "1:end drag",
			"1:start drag", "1:start drag left", "1:end drag left", "1:end drag" }, Reactions(flipped));
		Assert.Equal(new[] { "1:click2", "1:click3", "1:click", "1:click2", "1:start drag", "1:start drag left", "1:end drag left", "1:end drag",
			"1:start drag", "1:start drag right", "1:end drag right", "1:end drag" }, Reactions(plain));
		// Without side animations only the generic ones play.
		Assert.Equal(Reactions(flipped).Where(a => !a.EndsWith(" left") && !a.EndsWith(" right")), Reactions(bare));
		var sources = root.GetComponentsInChildren<AudioSource>();
		string OneShots() => string.Join(" ", sources[1].playedOneShots.Select(c => c.name));
		Assert.Equal(string.Join(" ", Enumerable.Repeat("click", 8)) + " start end start end start end", OneShots());

		Engine.Frames(474); // 20 s since the character appeared
		Assert.InRange(flipped.Count(a => a == "0:idle"), 19, 21);
		Assert.InRange(flipped.Count(a => a == "1:rand"), 2, 6);
		// Only the mirrored character gets random animations; the plain one never does.
		Assert.DoesNotContain("1:rand", plain);
		Assert.InRange(sources[0].playedOneShots.Count, 19, 21);

		root.SetActive(false);
		// Reactivating restarts the idle cycle, and the next 300 frames give about ten more idles
		// and idle sounds.
		root.SetActive(true);
		int idles = flipped.Count(a => a == "0:idle"), rands = flipped.Count(a => a == "1:rand"), sounds = sources[0].playedOneShots.Count;
		Engine.Frames(300);
		Assert.InRange(flipped.Count(a => a == "0:idle") - idles, 9, 11);
		Assert.True(flipped.Count(a => a == "1:rand") > rands);
		Assert.InRange(sources[0].playedOneShots.Count - sounds, 9, 11);

		SettingActionsCreator.SoundSwitch(new fsData(false));
		sounds = sources[0].playedOneShots.Count;
		root.SendMessage("OnClick");
		Drag(root, 5f);
		Engine.Frames(60);
		// Fourteen is the eight clicks plus three drag starts and three drag ends from before.
		// With sound off, the new click and drag add nothing, and the idle sounds stop as well.
		Assert.Equal(14, sources[1].playedOneShots.Count);
		Assert.Equal(sounds, sources[0].playedOneShots.Count);
	}

	/// <summary>
	/// Builds a clipped panel with a grid of four widgets driven by SZUILoopScrollView and returns
	/// the items so tests can read their recycled positions.
	/// </summary>
	static Transform[] LoopList(UIGrid.Arrangement arrangement, Vector4 clip, out UIScrollView scroll)
	{
		var list = new GameObject("list");
		var panel = list.AddComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.baseClipRegion = clip;
		scroll = list.AddComponent<UIScrollView>();
		var grid = Child(list, "grid");
		grid.AddComponent<UIGrid>().arrangement = arrangement;
		grid.AddComponent<SZUILoopScrollView>();
		return Enumerable.Range(0, 4).Select(i => Child(grid, "item" + i).AddComponent<UIWidget>().transform).ToArray();
	}

	[Fact]
	public void ScrollHelpersFollowSnapAndRecycle()
	{
		var sv = new GameObject("scroll");
		sv.AddComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
		var scroll = sv.AddComponent<UIScrollView>();
		var content = Child(sv, "content").AddComponent<UIWidget>();
		content.width = 700;
		FollowScrollView Follower(bool reverse, bool softClip)
		{
			var go = new GameObject("follower");
			if (softClip) { var p = go.AddComponent<UIPanel>(); p.clipping = UIDrawCall.Clipping.SoftClip; p.baseClipRegion = new Vector4(0, 0, 150, 100); }
			else go.AddComponent<UIWidget>().width = 500;
			var f = go.AddComponent<FollowScrollView>();
			f.scrollView = scroll;
			f.reverseX = reverse;
			return f;
		}
		var follow = Follower(false, false);
		var reversed = Follower(true, false);
		var clipped = Follower(false, true);
		var ellipse = new GameObject("moon").AddComponent<EllipseFollowScrollView>();
		ellipse.ellipseSize = new Vector2(100, 100);
		ellipse.scrollView = scroll;
		Engine.Frame();
		scroll.MoveRelative(new Vector3(-100, 0, 0));
		// Followers move half the scroll distance: -100 gives -50, the reversed one +50. The
		// clipped follower also shifts its clip offset by +50 so its view stays put.
		Assert.Equal(new Vector3(-50, 0, 0), follow.transform.localPosition);
		Assert.Equal(new Vector3(50, 0, 0), reversed.transform.localPosition);
		Assert.Equal(new Vector3(-50, 0, 0), clipped.transform.localPosition);
		Assert.Equal(new Vector2(50, 0), clipped.GetComponent<UIPanel>().clipOffset);
		Assert.Equal(-100, ellipse.transform.localPosition.x, 3);
		Assert.Equal(100, ellipse.transform.localPosition.y, 3);
		// OnStartShow with a 60 offset takes up the next 60 of scrolling, so the follower stays at
		// -50.
		follow.OnStartShow(new Vector2(60, 0));
		scroll.MoveRelative(new Vector3(-60, 0, 0));
		Assert.Equal(new Vector3(-50, 0, 0), follow.transform.localPosition);

		var pages = new GameObject("pages");
		pages.AddComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
		var pageScroll = pages.AddComponent<UIScrollView>();
		pages.AddComponent<GoNearScrollView>();
		// While dragging, GoNearScrollView leaves the position alone. Once released it snaps: -130
		// goes to 0 and -170 goes to -300.
		pageScroll.isDragging = true;
		pages.transform.localPosition = new Vector3(-130, 0, 0);
		Engine.Frames(10);
		Assert.Equal(-130, pages.transform.localPosition.x);
		pageScroll.isDragging = false;
		Engine.Frames(10);
		Assert.Equal(0, pages.transform.localPosition.x, 3);
		pages.transform.localPosition = new Vector3(-170, 0, 0);
		Engine.Frames(10);
		Assert.Equal(-300, pages.transform.localPosition.x, 3);
		// Hidden in the middle of a snap, it snaps again once shown.
		pages.transform.localPosition = new Vector3(-130, 0, 0);
		Engine.Frame();
		pages.SetActive(false);
		pages.SetActive(true);
		Engine.Frames(10);
		Assert.Equal(0, pages.transform.localPosition.x, 3);

		var across = LoopList(UIGrid.Arrangement.Horizontal, new Vector4(300, 0, 500, 200), out var acrossScroll);
		var down = LoopList(UIGrid.Arrangement.Vertical, new Vector4(0, -300, 200, 500), out var downScroll);
		Engine.Frame();
		acrossScroll.MoveRelative(new Vector3(-200, 0, 0));
		downScroll.MoveRelative(new Vector3(0, 200, 0));
		Engine.Frame();
		// Scrolling left by 200 moves the item that left the clip to the far end (0 becomes 800).
		// The vertical list mirrors this with negative y.
		Assert.Equal(new float[] { 800, 200, 400, 600 }, across.Select(t => t.localPosition.x));
		Assert.Equal(new float[] { -800, -200, -400, -600 }, down.Select(t => t.localPosition.y));
		acrossScroll.MoveRelative(new Vector3(400, 0, 0));
		Engine.Frames(2);
		// Scrolling back 400 brings item 0 back to 0 and wraps item 3 to -200 at the other end.
		Assert.Equal(new float[] { 0, 200, 400, -200 }, across.Select(t => t.localPosition.x));
	}

	[Fact]
	public void ProgressDialTurnsByTheChangeInPercent()
	{
		var center = new GameObject("center");
		var needle = new GameObject("needle");
		needle.transform.localPosition = new Vector3(100, 0, 0);
		var dial = needle.AddComponent<ArcProgressBarController>();
		dial.center = center;
		dial.rotateAxis = new Vector3(0, 0, 1);
		dial.SetPercent(0.5f);
		Assert.Equal(0, needle.transform.position.x, 3);
		Assert.Equal(-100, needle.transform.position.y, 3);
		// The needle turns around center by an angle proportional to the change in percent. The
		// 0.25 step turns it 45 degrees, from (0,-100) to (70.711,-70.711).
		dial.SetPercent(0.75f);
		Assert.Equal(70.711f, needle.transform.position.x, 3);
		Assert.Equal(-70.711f, needle.transform.position.y, 3);
	}

	[Fact]
	public void LoopingDecorationsPulseWanderAndBubbleAndRestartWhenShownAgain()
	{
		var pulse = new GameObject("pulse").AddComponent<LoopScaleAnimator>();
		var wander = new GameObject("wander").AddComponent<RandomMoveAnimator>();
		// The "@b0" style entries refer to the prefab's own children, so RandomBubble gets the
		// three instantiated child objects.
		var bubbles = (GameObject)Object.Instantiate(Prefab.Load(
			"{\"name\":\"bubbles\",\"components\":[{\"type\":\"RandomBubble\",\"fields\":{\"bubbles\":[\"@b0\",\"@b1\",\"@b2\"]}}]," +
			"\"children\":[{\"name\":\"b0\"},{\"name\":\"b1\"},{\"name\":\"b2\"}]}"));
		var bubble = bubbles.GetComponent<RandomBubble>().bubbles;
		var moves = new List<Vector3>();
		for (int i = 0; i < 60; i++) { Engine.Frame(); moves.Add(wander.transform.localPosition); }
		// The wanderer stays within 5 units of its origin on both axes and keeps changing position
		// almost every frame.
		Assert.All(moves, p => Assert.True(Mathf.Abs(p.x) <= 5 && Mathf.Abs(p.y) <= 5));
		Assert.True(moves.Distinct().Count() > 50);
		Assert.InRange(pulse.transform.localScale.x, 0.99f, 1.01f);
		Assert.Equal("000", Actives(bubble));
		Engine.Frames(15);
		// The pulse scale rises from 1 to about 1.05 after 15 frames and about 1.1 after 30, and
		// one bubble is showing after 40 frames.
		Assert.InRange(pulse.transform.localScale.x, 1.04f, 1.06f);
		Engine.Frames(15);
		Assert.InRange(pulse.transform.localScale.x, 1.09f, 1.1f);
		Engine.Frames(10);
		Assert.Equal(1, Actives(bubble).Count(c => c == '1'));
		foreach (var go in new[] { pulse.gameObject, wander.gameObject, bubbles })
		{
			go.SetActive(false);
			go.SetActive(true);
		}
		// Reactivating resets the decorations: every bubble is hidden again and the pulse starts
		// over from its initial scale.
		Assert.Equal("000", Actives(bubble));
		Engine.Frames(15);
		Assert.InRange(pulse.transform.localScale.x, 1.04f, 1.06f);
		Engine.Frames(80);
		Assert.Equal(1, Actives(bubble).Count(c => c == '1'));
		var at = wander.transform.localPosition;
		Engine.Frames(2);
		Assert.NotEqual(at, wander.transform.localPosition);

		wander.Stop();
		Engine.Frames(5);
		// Stop brings the wanderer back to its origin, and Play sets it moving again.
		Assert.Equal(Vector3.zero, wander.transform.localPosition);
		wander.Play();
		Engine.Frames(2);
		Assert.NotEqual(Vector3.zero, wander.transform.localPosition);
	}

	[Fact]
	public void AnimatorsGetRandomSpeedsStaggeredStartsAndDragonPausesAtTheEdges()
	{
		StartGame();
		var level = new GameObject("level");
		level.SetActive(false);
		App.app.levelView = level.AddComponent<LevelView>();
		var speed = new GameObject("fish").AddComponent<AnimationRandomSpeed>();
		var fish = speed.gameObject.AddComponent<Animator>();
		// Equal min and max spans make the random speed deterministic, so the assertions can use
		// exact values.
		speed.minSpan = speed.maxSpan = 15;
		var stagger = new GameObject("weeds").AddComponent<AnimationRandomStart>();
		var weeds = new[] { stagger.gameObject.AddComponent<Animator>(), new GameObject("weed").AddComponent<Animator>() };
		stagger.animations = weeds;
		// Dragons start at x 1500 and 2000. Both begin with their Animator disabled, which is the
		// pause at the edge.
		var dragons = new[] { 1500f, 2000f }.Select(x =>
		{
			var d = new GameObject("dragon").AddComponent<DragonRandomMove>();
			d.minSpan = d.maxSpan = 1;
			d.transform.localPosition = new Vector3(x, 0, 0);
			return d.gameObject.AddComponent<Animator>();
		}).ToArray();
		Engine.Frame();
		Assert.Equal(0.5f, fish.speed);
		Assert.All(weeds, w => Assert.Equal(0.8f, w.speed));
		Assert.All(dragons, d => Assert.False(d.enabled));
		Engine.Frames(20);
		Assert.False(dragons[0].enabled);
		dragons[0].transform.localPosition = new Vector3(1700, 0, 0); // as its Animator would carry it off the edge
		Engine.Frames(15);
		Assert.All(weeds, w => Assert.Equal(1f, w.speed));
		Assert.True(dragons[0].enabled);
		Assert.False(dragons[1].enabled); // still at the edge after its pause: one new pause
		Engine.Frames(40);
		Assert.True(dragons[0].enabled);

		// Invoking the level view's didShow staggers the weeds again: they drop to 0.8 speed and
		// return to 1 after 31 frames.
		EventDelegate.Execute(App.app.levelView.didShow);
		Assert.All(weeds, w => Assert.Equal(0.8f, w.speed));
		Engine.Frames(31);
		Assert.All(weeds, w => Assert.Equal(1f, w.speed));
	}

	[Fact]
	public void DelayedObjectAppearsLaterAndSpriteAnimationStepsOnceThroughItsFrames()
	{
		var delayed = new GameObject("delayed").AddComponent<Delay>();
		var sprite = new GameObject("flame").AddComponent<UISprite>();
		sprite.atlas = new GameObject("atlas").AddComponent<UIAtlas>();
		sprite.atlas.spriteList.AddRange(new[] { "a", "b", "c" }.Select((n, i) => new UISpriteData { name = n, width = 10 * i, height = 20 * i }));
		sprite.spriteName = "a";
		var anim = sprite.gameObject.AddComponent<CustomSpriteAnimation>();
		anim.customSpriteNames = new List<string> { "a", "b", "c" };
		// At 10 sprite frames per second the sprite changes every 3 engine frames. Snap sets the
		// width from the sprite data, and bottom alignment lifts the sprite by half its height:
		// "b" is 20 high, giving y 10, and "c" is 40 high, giving y 20.
		anim.customFPS = 10;
		anim.customLoop = false;
		anim.customSnap = anim.alignToBottom = true;
		Engine.Frame();
		Assert.False(delayed.gameObject.activeSelf);
		Assert.Equal("a", sprite.spriteName);
		Engine.Frames(3);
		Assert.Equal("b", sprite.spriteName);
		Assert.Equal(new Vector3(0, 10, 0), sprite.transform.localPosition);
		Assert.Equal(10, sprite.width);
		Engine.Frames(3);
		Assert.Equal("c", sprite.spriteName);
		Assert.Equal(20, sprite.transform.localPosition.y);
		// The Delay object appears only after 30 frames, and with looping off the sprite stays on
		// its last frame "c".
		Engine.Frames(24);
		Assert.True(delayed.gameObject.activeSelf);
		Assert.Equal("c", sprite.spriteName);
	}

	[Fact]
	public void CameraShakeJittersWithShrinkingOffsetsThenReturnsToRest()
	{
		StartGame();
		var camera = new GameObject("UICamera").AddComponent<Camera>();
		App.app.uiCamera = camera;
		var rest = new Vector3(1, 2, 0);
		camera.transform.localPosition = rest;
		// The offset from rest stays above zero and within a bound that shrinks by 5 each frame,
		// from 30 down to 5 over the six frames.
		App.ShakeCamera(30, 6, 0);
		for (int i = 0; i < 6; i++)
		{
			var offset = Vector3.Distance(camera.transform.localPosition, rest);
			Assert.InRange(offset, 0.001f, 30 - 5 * i);
			Engine.Frame();
			// A weaker shake started mid-way keeps the offsets within the same shrinking bound,
			// and the camera is at rest two frames after the loop.
			if (i == 2) App.ShakeCamera(10, 2, 0);
		}
		Engine.Frames(2);
		Assert.Equal(rest, camera.transform.localPosition);
		App.ShakeCamera(30, 8, 0);
		App.ShakeCamera(10, 1, 0);
		Engine.Frames(3);
		// Overlapping and repeated shakes still leave the camera exactly at rest once they are
		// over.
		App.ShakeCamera(10, 1, 0);
		Engine.Frames(10);
		Assert.Equal(rest, camera.transform.localPosition);

		// With the last argument at 0.5, the camera is still moving six frames in, beyond the
		// shake's count of 2, and is back at rest 30 frames later.
		App.ShakeCamera(30, 2, 0.5f);
		Engine.Frames(5);
		var moving = camera.transform.localPosition;
		Engine.Frame();
		Assert.NotEqual(moving, camera.transform.localPosition);
		Engine.Frames(30);
		Assert.Equal(rest, camera.transform.localPosition);
	}

	[Fact]
	public void OneShotSoundsPlayOnlyWhileSoundIsOn()
	{
		StartWithSettings();
		var clip = new AudioClip();
		var merge = new GameObject("merge").AddComponent<AudioCreate>();
		merge.audioClip = clip;
		var knot = new GameObject("knot");
		knot.SetActive(false);
		knot.AddComponent<DestroyKnotSound>().audioClip = clip;
		merge.PlayMergeSound();
		merge.PlayMergeSound();
		// The knot sound plays on each activation, twice here, and the merge sound on each
		// PlayMergeSound call.
		knot.SetActive(true);
		knot.SetActive(false);
		knot.SetActive(true);
		Assert.Equal(2, merge.GetComponent<AudioSource>().playedOneShots.Count);
		Assert.Equal(2, knot.GetComponent<AudioSource>().playedOneShots.Count);

		// Once sound is switched off, neither component adds a one-shot.
		SettingActionsCreator.SoundSwitch(new fsData(false));
		merge.PlayMergeSound();
		knot.SetActive(false);
		knot.SetActive(true);
		Assert.Equal(2, merge.GetComponent<AudioSource>().playedOneShots.Count);
		Assert.Equal(2, knot.GetComponent<AudioSource>().playedOneShots.Count);
	}

	[Fact]
	public void BombCrossShowsAndRemovesLinesAndPieceSpriteReturnsToItsPose()
	{
		var bomb = new GameObject("bomb").AddComponent<BombCrossView>();
		bomb.line = Enumerable.Range(0, 6).Select(i => Child(bomb.gameObject, "line" + i)).ToArray();
		// ShowOneLine shows only the given index, and an index past the six lines hides all of
		// them.
		bomb.ShowOneLine(4);
		Assert.Equal("000010", Actives(bomb.line));
		bomb.ShowOneLine(6);
		Assert.Equal("000000", Actives(bomb.line));
		bomb.ShowAll();
		bomb.RemoveHorizontalTop();
		bomb.RemoveVerticalRight();
		Assert.Equal("011110", Actives(bomb.line));
		bomb.RemoveHorizontalBottom();
		bomb.RemoveVerticalLeft();
		Assert.Equal("010010", Actives(bomb.line));
		bomb.ShowAll();
		bomb.RemoveHorizontal();
		Assert.Equal("000111", Actives(bomb.line));
		bomb.RemoveVertical();
		Assert.Equal("000000", Actives(bomb.line));

		ElementSprite Piece(Vector3 pos)
		{
			var piece = new GameObject("piece").AddComponent<ElementSprite>();
			piece.elementSprite = Child(piece.gameObject, "sprite");
			piece.elementSprite.transform.localPosition = pos;
			return piece;
		}
		var started = Piece(new Vector3(1, 2, 0));
		Engine.Frame();
		// The early piece calls ResetTransform before its first frame, yet it still returns to its
		// own starting position (3,4), just as the piece that has run a frame returns to (1,2).
		var early = Piece(new Vector3(3, 4, 0));
		early.ResetTransform();
		foreach (var p in new[] { started, early })
		{
			p.elementSprite.transform.localPosition = new Vector3(9, 9, 0);
			p.elementSprite.transform.localScale = new Vector3(2, 2, 2);
			p.elementSprite.transform.localRotation = Quaternion.Euler(0, 0, 45);
			p.ResetTransform();
			Assert.Equal(Vector3.one, p.elementSprite.transform.localScale);
			Assert.Equal(Quaternion.identity, p.elementSprite.transform.localRotation);
		}
		Assert.Equal(new Vector3(1, 2, 0), started.elementSprite.transform.localPosition);
		Assert.Equal(new Vector3(3, 4, 0), early.elementSprite.transform.localPosition);
	}
}
