/*
 * Returns seconds since the Unix epoch as doubles, keeping fractional seconds; Now uses the
 * current UTC time.
 */
using System;

namespace Norvotor
{
	public static class TimeHelpers
	{
		public static readonly DateTime _epoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static double Now ()
		{
			return (DateTime.UtcNow - _epoch).TotalSeconds;
		}

		public static double UnixTimestamp (DateTime time)
		{
			return (time - _epoch).TotalSeconds;
		}
	}
}
