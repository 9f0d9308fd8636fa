/*
 * Checks the framework underneath the game: the dispatcher's handler order and its refusal to
 * nest, coroutines that wait on promises, a store kept in PlayerPrefs, and JSON merging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Callavik;
using Callavik.Promise;
using FullSerializer;
using Norvotor;
using UnityEngine;
using Xunit;

public class FrameworkTests : EngineTest
{
	[Fact]
	public void DispatchRunsEachHandlerOnceInWaitForOrderAndRefusesNesting()
	{
		var d = new Dispatcher();
		var order = new List<string>();
		// The first handler captures first by reference, so at dispatch time WaitFor receives the
		// id that the second Register call returned.
		int first = 0;
		d.Register((t, data) => { d.WaitFor(first); order.Add("second:" + data); });
		first = d.Register((t, data) => order.Add("first:" + data));
		d.Dispatch(7, "x");
		Assert.Equal(new[] { "first:x", "second:x" }, order);

		// A handler that dispatches again makes the outer Dispatch throw, and the dispatcher still
		// clears isDispatching so later dispatches can run.
		d.Register((t, data) => d.Dispatch(8));
		Assert.ThrowsAny<Exception>(() => d.Dispatch(9));
		Assert.False(d.isDispatching);
	}

	IEnumerator WaitFor(IPromise<int> promise, List<int> seen)
	{
		yield return promise;
		seen.Add(promise.result);
	}

	[Fact]
	public void CoroutineResumesOnlyAfterItsPromiseResolves()
	{
		var promise = new Promise<int>();
		var seen = new List<int>();
		CoroutineScheduler.Run(WaitFor(promise, seen));
		Engine.Frames(3);
		Assert.Empty(seen);
		promise.Resolve(42);
		Engine.Frames(2);
		Assert.Equal(new[] { 42 }, seen);
	}

	[Fact]
	public void PlayerPrefsStoreSavesReloadsAndNotifies()
	{
		var store = new IntPlayerPrefsStore(new Dispatcher(), "Music");
		object changed = null;
		store.DidChange += v => changed = v;
		store.SetData(3);
		Assert.Equal(3, changed);

		var reloaded = new IntPlayerPrefsStore(new Dispatcher(), "Music");
		reloaded.Load();
		Assert.Equal(3, reloaded.data);
	}

	[Fact]
	public void MergeOverwritesKeysAndKeepsTheRest()
	{
		var merged = JsonHelpers.Merge(Json.Parse("{\"a\":1,\"b\":{\"x\":1}}"), Json.Parse("{\"b\":2,\"c\":null}"));
		Assert.Equal(Json.Parse("{\"a\":1,\"b\":2,\"c\":null}"), merged);
		// Merging with a JSON null leaves the left side as it was.
		Assert.Equal(Json.Parse("{\"a\":1}"), JsonHelpers.Merge(Json.Parse("{\"a\":1}"), fsData.Null));
	}
}
