/*
 * Keeps one context per thread in a thread-static field, read and replaced through the static
 * Current overloads, plus a volatile per-instance flag.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class AmbientContext : ContextBase2
{
		[ThreadStatic]
		private static ContextBase2 current;

		private volatile bool active;

		public static ContextBase2 Current()
		{
			return current;
		}

		public static void Current(ContextBase2 context)
		{
			current = context;
		}

		[SpecialName]
		public bool Active()
		{
			return active;
		}

		public void SetActive()
		{
			active = true;
		}
}
