/*
 * Checks the two encrypted stores on disk. PersistentDataStore writes its whole data as one XXTEA
 * Base64 text under App.GetDataKey and reads it back. LogStore writes one encrypted line per
 * appended event and replays lines until a callback stops it.
 */
using System.Collections.Generic;
using System.IO;
using FullSerializer;
using Norvotor;
using UnityEngine;
using Xunit;

public class StorageTests : EngineTest
{
	[Fact]
	public void PersistentDataIsEncryptedUnderTheDataKeyAndADamagedFileLeavesTheData()
	{
		var store = new PersistentDataStore(new Dispatcher(), "userdb");
		store.data = Json.Parse("{\"coin\":5}");
		store.Save();
		var path = Path.Combine(Application.persistentDataPath, "userdb");
		var text = File.ReadAllText(path);
		Assert.DoesNotContain("coin", text);
		// Decrypting the file with App.GetDataKey gives back the exact JSON that was saved.
		Assert.Equal("{\"coin\":5}", Xxtea.XXTEA.DecryptBase64StringToString(text, App.GetDataKey()));

		var reloaded = new PersistentDataStore(new Dispatcher(), "userdb");
		reloaded.Load();
		Assert.Equal(store.data, reloaded.data);

		// A file encrypted under another key fails to decrypt on Load, and the store keeps its
		// previous data instead.
		File.WriteAllText(path, Xxtea.XXTEA.EncryptToBase64String("{\"coin\":9}", "another key"));
		reloaded.Load();
		Assert.Equal(store.data, reloaded.data);
	}

	[Fact]
	public void OfflineEventLogAppendsEncryptedLinesAndReplaysThemOnce()
	{
		App.GetDataKey();
		var log = new LogStore(new Dispatcher(), "OfflineEvents");
		log.Append(Json.Parse("{\"n\":1}"));
		log.Append(Json.Parse("{\"n\":2}"));
		Assert.True(log.HasData());
		log.Flush();
		string[] lines;
		// FileShare.ReadWrite is needed because the log still holds the file open until Close.
		using (var s = new FileStream(Path.Combine(Application.persistentDataPath, "OfflineEvents"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			lines = new StreamReader(s).ReadToEnd().Trim().Split('\n');
		Assert.Equal(2, lines.Length);
		Assert.DoesNotContain("\"n\"", lines[0]);

		var replayed = new List<long>();
		// The callback returns whether to go on. After event 1 the count is 1, so it returns false
		// and replay stops there.
		log.ProcessAndDestroy(e => { replayed.Add(e.AsDictionary["n"].AsInt64); return replayed.Count < 1; });
		Assert.Equal(new long[] { 1 }, replayed);
		// An exception from the callback propagates out of ProcessAndDestroy and removes nothing.
		Assert.Throws<System.FormatException>(() => log.ProcessAndDestroy(e => throw new System.FormatException()));
		replayed.Clear();
		// Event 1 comes again: an event whose callback returned false, or threw, stays in the log.
		// Only this full pass empties it.
		log.ProcessAndDestroy(e => { replayed.Add(e.AsDictionary["n"].AsInt64); return true; });
		Assert.Equal(new long[] { 1, 2 }, replayed);
		Assert.False(log.HasData());
		log.Close();
	}
}
