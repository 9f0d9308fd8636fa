/*
 * Reads typed values from fsData objects and combines fsData objects. Each Get method calls its
 * TryGet and returns the caller's default on failure. Each fsData overload checks for a non-null
 * dictionary, then defers to the dictionary overload. A key is found only when its value passes
 * the check for the requested kind (IsString, IsInt64, IsDouble or IsBool), so a present key of
 * another kind reads as missing.
 */
using System.Collections.Generic;
using FullSerializer;

namespace Norvotor
{
	public static class JsonHelpers
	{
		public static string GetString (fsData obj, string name, string def)
		{
			string result;
			return TryGetString (obj, name, out result) ? result : def;
		}

		public static string GetString (Dictionary<string, fsData> obj, string name, string def)
		{
			string result;
			return TryGetString (obj, name, out result) ? result : def;
		}

		public static long GetLong (fsData obj, string name, long def)
		{
			long result;
			return TryGetLong (obj, name, out result) ? result : def;
		}

		public static long GetLong (Dictionary<string, fsData> obj, string name, long def)
		{
			long result;
			return TryGetLong (obj, name, out result) ? result : def;
		}

		public static double GetDouble (fsData obj, string name, double def)
		{
			double result;
			return TryGetDouble (obj, name, out result) ? result : def;
		}

		public static double GetDouble (Dictionary<string, fsData> obj, string name, double def)
		{
			double result;
			return TryGetDouble (obj, name, out result) ? result : def;
		}

		public static bool TryGetString (fsData obj, string name, out string result)
		{
			result = null;
			// When obj is null or not a dictionary, the short-circuit returns false with result
			// still null.
			return obj != null && obj.IsDictionary && TryGetString (obj.AsDictionary, name, out result);
		}

		public static bool TryGetString (Dictionary<string, fsData> obj, string name, out string result)
		{
			fsData value;
			// A missing key and a value of the wrong kind both give false and null.
			if (obj.TryGetValue (name, out value) && value.IsString) {
				result = value.AsString;
				return true;
			}
			result = null;
			return false;
		}

		public static bool TryGetLong (fsData obj, string name, out long result)
		{
			result = 0;
			return obj != null && obj.IsDictionary && TryGetLong (obj.AsDictionary, name, out result);
		}

		public static bool TryGetLong (Dictionary<string, fsData> obj, string name, out long result)
		{
			fsData value;
			if (obj.TryGetValue (name, out value) && value.IsInt64) {
				result = value.AsInt64;
				return true;
			}
			result = 0;
			return false;
		}

		public static bool TryGetDouble (fsData obj, string name, out double result)
		{
			result = 0.0;
			return obj != null && obj.IsDictionary && TryGetDouble (obj.AsDictionary, name, out result);
		}

		public static bool TryGetDouble (Dictionary<string, fsData> obj, string name, out double result)
		{
			fsData value;
			if (obj.TryGetValue (name, out value) && value.IsDouble) {
				result = value.AsDouble;
				return true;
			}
			result = 0.0;
			return false;
		}

		public static bool IsTruthy (fsData obj, string name)
		{
			return obj != null && obj.IsDictionary && IsTruthy (obj.AsDictionary, name);
		}

		public static bool IsTruthy (Dictionary<string, fsData> obj, string name)
		{
			fsData value;
			// True only for a stored boolean true; a missing key, a null value or a non-bool value
			// gives false.
			return obj.TryGetValue (name, out value) && value != null && value.IsBool && value.AsBool;
		}

		/// <summary>
		/// Writes each key of fromData into target's dictionary, overwriting matches, and returns
		/// target; for example, target {a:1,b:2} with fromData {b:3} gives {a:1,b:3}. When the two
		/// are not both dictionaries, a null target yields fromData, a null-valued fromData keeps
		/// target, and anything else replaces it.
		/// </summary>
		public static fsData Merge (fsData target, fsData fromData)
		{
			if (target == null) {
				return fromData;
			} else if (target.IsDictionary && fromData.IsDictionary) {
				Dictionary<string, fsData> mergedObj = target.AsDictionary;
				foreach (KeyValuePair<string, fsData> pair in fromData.AsDictionary) {
					mergedObj [pair.Key] = pair.Value;
				}
				return target;
			} else if (fromData.IsNull) {
				return target;
			} else {
				return fromData;
			}
		}

		/// <summary>
		/// Mirror of Merge that fills gaps only: keys already in target keep their values. For
		/// example, target {a:1} with def {a:5,b:2} gives {a:1,b:2}.
		/// </summary>
		public static fsData Default (fsData target, fsData def)
		{
			if (target == null) {
				return def;
			} else if (target.IsDictionary && def.IsDictionary) {
				Dictionary<string, fsData> mergedObj = target.AsDictionary;
				foreach (KeyValuePair<string, fsData> pair in def.AsDictionary) {
					if (!mergedObj.ContainsKey (pair.Key)) {
						mergedObj.Add (pair.Key, pair.Value);
					}
				}
				return target;
			} else if (def.IsNull) {
				return target;
			} else {
				return def;
			}
		}
	}
}
