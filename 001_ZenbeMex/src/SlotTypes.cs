/*
 * Groups three sealed classes shaped like int enumerators. Each constructor stores the given
 * starting state and the managed id of the creating thread. They differ in their extra fields:
 * ValueSlot has a public Priority, CountingSlot a public Weight, and ThreadSlot just an index.
 */
using System.Diagnostics;
using System.Threading;

internal static class SlotTypes
{
	internal sealed class ValueSlot : ITypedEnumerable<int>, IEnumerableSource, ITypedEnumerator<int>, IDisposalMarker, IEnumeratorState
	{
		[DebuggerHidden]
		public ValueSlot(int d)
		{
			// Only state and initialThreadId are set, so every other field starts at zero or null.
			this.state = d;
			this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
		}

		private int state;

		private int current;

		private int initialThreadId;

		private int parameter;

		public int Priority;

		private int priorityParameter;

		private int index;

		private ITypedEnumerator<int> innerEnumerator;

		private int counter;
	}

	internal sealed class CountingSlot : ITypedEnumerable<int>, IEnumerableSource, ITypedEnumerator<int>, IDisposalMarker, IEnumeratorState
	{
		[DebuggerHidden]
		public CountingSlot(int d)
		{
			this.state = d;
			this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
		}

		private int state;

		private int current;

		private int initialThreadId;

		private int parameter;

		public int Weight;

		private int weightParameter;

		private ITypedEnumerator<int> innerEnumerator;
	}

	internal sealed class ThreadSlot : ITypedEnumerable<int>, IEnumerableSource, ITypedEnumerator<int>, IDisposalMarker, IEnumeratorState
	{
		[DebuggerHidden]
		public ThreadSlot(int d)
		{
			this.state = d;
			this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
		}

		private int state;

		private int current;

		private int initialThreadId;

		private int index;
	}
}
