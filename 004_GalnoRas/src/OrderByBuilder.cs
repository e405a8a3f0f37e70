/*
 * Backs ordering for OrderBy, OrderByDescending, ThenBy and ThenByDescending, keeping those four
 * names as static strings and exposing one shared Instance. An OrderedSequence joins a source node
 * with an OrderKeyPair, which pairs a KeyComparer with a TypeMapping. Each KeyComparer builds a
 * ComparerState from a result bundle and a descending flag, and that state can reference a further
 * ComparerState.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class OrderByBuilder : IRecordMapper
{
	private static readonly string OrderByName = TextHelper.Identity("OrderBy");

	private static readonly string OrderByDescendingName = TextHelper.Identity("OrderByDescending");

	private static readonly string ThenByName = TextHelper.Identity("ThenBy");

	private static readonly string ThenByDescendingName = TextHelper.Identity("ThenByDescending");

	internal static readonly IRecordMapper Instance = new OrderByBuilder();

	private sealed class OrderKeyPair
	{
		private readonly KeyComparer comparer;

		private readonly TypeMapping mapping;

		internal OrderKeyPair(KeyComparer comparer, TypeMapping mapping)
		{
			this.comparer = comparer;
			this.mapping = mapping;
		}
	}

	private sealed class KeyComparer : IComparer<object>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ComparerState state;

		internal KeyComparer(ResultBundle bundle, bool descending)
		{
			state = new ComparerState(bundle, descending);
		}

		internal sealed class ComparerState
		{
			private readonly ResultBundle bundle;

			private readonly bool descending;

			/// <summary>
			/// The constructor does not set this, so a new state starts with next as null.
			/// </summary>
			private ComparerState next;

			internal ComparerState(ResultBundle bundle, bool descending)
			{
				this.bundle = bundle;
				this.descending = descending;
			}
		}
	}

	private sealed class OrderedSequence : IObjectHolder, ExpressionTarget
	{
		private readonly ResolvableNode source;

		private readonly OrderKeyPair key;

		internal OrderedSequence(ResolvableNode source, OrderKeyPair key)
		{
			this.source = source;
			this.key = key;
		}
	}
}
