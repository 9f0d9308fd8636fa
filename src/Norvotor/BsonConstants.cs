using System;

namespace Norvotor
{
	/// <summary>
	/// Contains constants for Bson.
	/// </summary>
	public static class BsonConstants
	{
		// private static fields
		private static readonly long __dateTimeMaxValueMillisecondsSinceEpoch;
		private static readonly long __dateTimeMinValueMillisecondsSinceEpoch;
		private static readonly DateTime __unixEpoch;

		// static constructor
		static BsonConstants()
		{
			// Set first because both millisecond bounds below subtract it; left unset it would be
			// DateTime.MinValue.
			__unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// Dividing ticks by TicksPerMillisecond truncates toward zero, so sub-millisecond
			// ticks are dropped.
			__dateTimeMaxValueMillisecondsSinceEpoch = (DateTime.MaxValue - __unixEpoch).Ticks / TimeSpan.TicksPerMillisecond;
			// DateTime.MinValue lies before the epoch, so this bound is negative.
			__dateTimeMinValueMillisecondsSinceEpoch = (DateTime.MinValue - __unixEpoch).Ticks / TimeSpan.TicksPerMillisecond;
		}

		// public static properties
		/// <summary>
		/// Gets the maximum DateTime value as milliseconds since the Unix epoch (midnight on January 1, 1970).
		/// </summary>
		public static long DateTimeMaxValueMillisecondsSinceEpoch
		{
			get { return __dateTimeMaxValueMillisecondsSinceEpoch; }
		}

		/// <summary>
		/// Gets the minimum DateTime value as milliseconds since the Unix epoch (midnight on January 1, 1970).
		/// </summary>
		public static long DateTimeMinValueMillisecondsSinceEpoch
		{
			get { return __dateTimeMinValueMillisecondsSinceEpoch; }
		}

		/// <summary>
		/// Gets the Unix epoch.
		/// </summary>
		public static DateTime UnixEpoch
		{
			get { return __unixEpoch; }
		}
	}
}
