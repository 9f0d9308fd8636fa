/*
 * Bind wraps a callback in a new EventDelegate and appends it; keep the returned instance to pass
 * to Unbind.
 */
using System.Collections.Generic;

namespace Norvotor
{
	public static class UIHelpers
	{
		public static EventDelegate Bind (List<EventDelegate> target, EventDelegate.Callback callback)
		{
			EventDelegate delg = new EventDelegate (callback);
			target.Add (delg);
			return delg;
		}

		public static void Unbind (List<EventDelegate> target, EventDelegate delg)
		{
			target.Remove (delg);
		}
	}
}
