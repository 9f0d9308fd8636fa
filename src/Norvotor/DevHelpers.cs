/*
 * Checks conditions and, when one is false, logs through Unity's Debug and throws. The string
 * forms throw a plain Exception; the delegate forms build the message or exception only when the
 * check fails.
 */
using System;
using UnityEngine;

namespace Norvotor
{
	public static class DevHelpers
	{
		public static void Invariant (bool condition, string message)
		{
			if (!condition) {
				Debug.LogError (message);
				throw new Exception (message);
			}
		}

		public static void Invariant (bool condition, Exception ex)
		{
			if (!condition) {
				Debug.LogException (ex);
				throw ex;
			}
		}

		public static void Invariant (bool condition, Func<string> messageDelegate)
		{
			if (!condition) {
				string message = messageDelegate ();
				Debug.LogError (message);
				throw new Exception (message);
			}
		}

		public static void Invariant (bool condition, Func<Exception> exDelegate)
		{
			if (!condition) {
				Exception ex = exDelegate ();
				Debug.LogException (ex);
				throw ex;
			}
		}
	}
}
