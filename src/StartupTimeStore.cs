using Norvotor;
using FullSerializer;

/// <summary>
/// Stores the start of the current day and moves it forward one day at each day boundary, setting
/// startChange when it advances.
/// </summary>
public class StartupTimeStore:PlayerPrefsStore<long>
{
	public const string KEY = "StartupTime";
	public const int DAY_EVERY_SECONDS = 86400;
	public const int UTC_SECONDS  = 28800;

	public StartupTimeStore( Dispatcher d) : base(d,KEY) {
		if (!exists) {
			var utc = (long)System.Math.Floor (TimeHelpers.Now ());
			// Day boundaries fall where utc + 28800 is a multiple of 86400. For utc = 100000, day
			// = 1 and data = 57600.
			var day = (utc + UTC_SECONDS)/DAY_EVERY_SECONDS;
			data = day * DAY_EVERY_SECONDS;
			data -= UTC_SECONDS;
			Save ();
			startChange = true;
		}else{
			Load ();
		}
		Restore ();
	}

	int _scheduler;
	void CancelScheduler(){
		if (_scheduler > 0) {
			App.globalScheduler.Cancel( _scheduler );
			_scheduler = 0;
		}
	}

	public bool startChange;
	void Restore(){
		CancelScheduler ();
		var utc = (int)TimeHelpers.Now();
		// With data = 57600 and now = 200000, the gap is 142400. One day is added, the leftover
		// gap is 56000, and the next tick comes in 30400 seconds.
		var timeGap = utc - data;
		if (timeGap >= DAY_EVERY_SECONDS) {
			var days = timeGap / DAY_EVERY_SECONDS;
			SetData (data + days * DAY_EVERY_SECONDS);
			timeGap = timeGap % DAY_EVERY_SECONDS;
			startChange = true;
		}
		_scheduler = App.globalScheduler.Schedule (DAY_EVERY_SECONDS - timeGap, OnScheduler);
	}

	void OnScheduler(){
		_scheduler = 0;
		// Advances one day, then Restore reschedules and catches up if the timer fired late.
		SetData (data + DAY_EVERY_SECONDS);
		Restore ();
	}
}
