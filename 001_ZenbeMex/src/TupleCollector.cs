/*
 * Collects key/value pairs as a List of Tuple and turns them into the collection T0 through the
 * factory delegate. ReadValue puts an empty list in state.current.Value, and ApplyValue appends
 * each pair to it. PrepareContext passes that list to the factory and stores the result in its
 * place.
 */
using System;
using System.Collections.Generic;

internal sealed class TupleCollector<T0, T1, T2> : KeyValueIterator<T0, T1, T2> where T0 : IEnumerable<KeyValuePair<T1, T2>>
{
	private readonly Func<IEnumerable<Tuple<T1, T2>>, T0> factory;

	protected override void ApplyValue(T1 key, in T2 value, SerializationContext context, ref CursorState state)
	{
		((List<Tuple<T1, T2>>)state.current.Value).Add(new Tuple<T1, T2>(key, value));
	}

	internal override bool IsEnumerable()
	{
		return false;
	}

	internal override bool AllowsNull()
	{
		return false;
	}

	protected override void ReadValue(ref Reader2 reader, [Argument] ref CursorState state)
	{
		state.current.Value = new List<Tuple<T1, T2>>();
	}

	internal sealed override bool IsSingleStage()
	{
		return true;
	}

	protected override void PrepareContext(ref CursorState state, SerializationContext context)
	{
		state.current.Value = factory((List<Tuple<T1, T2>>)state.current.Value);
	}
}
