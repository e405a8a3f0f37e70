/*
 * Collects deserialized items into a List<TItem> held in the cursor state's dfgp slot, then
 * replaces that list with the factory's result when collection completes. The calls must run in
 * order (BeginCollect, then AddItem, then CompleteCollect), because each one casts the slot to the
 * type the previous step left there.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class CollectionAggregator<TResult, TItem> : CollectorBase<TResult, TItem> where TResult : IEnumerable<TItem>
{
	private readonly Func<IEnumerable<TItem>, TResult> factory;

	protected override void AddItem(in TItem item, ref CursorState state)
	{
		((List<TItem>)state.current.dfgp).Add(item);
	}

	[SpecialName]
	internal override bool IsFixedSize()
	{
		return false;
	}

	protected override void BeginCollect(ref Reader2 reader, [Argument] ref CursorState state, SerializationContext context)
	{
		state.current.dfgp = new List<TItem>();
	}

	[SpecialName]
	internal sealed override bool IsSingleResult()
	{
		return true;
	}

	protected override void CompleteCollect(ref CursorState state, SerializationContext context)
	{
		state.current.dfgp = factory((IEnumerable<TItem>)(List<TItem>)state.current.dfgp);
	}
}
