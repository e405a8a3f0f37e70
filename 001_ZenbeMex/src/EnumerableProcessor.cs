/*
 * Serializes a sequence one item at a time, and can stop part-way and resume later because the
 * live enumerator is kept in the serialization state.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal abstract class EnumerableProcessor<TCollection, TItem> : ListSerializerBase<TCollection, TItem> where TCollection : IEnumerable<TItem>
{
	[SpecialName]
	internal override bool IsTerminal()
	{
		return true;
	}

	protected override bool TryProcessItems(JsonWriter2 writer, TCollection items, SerializationContext context, ref SerializationState state)
	{
		IEnumerator<TItem> enumerator;
		// On the first call the enumerator is created and stored; an empty sequence is disposed
		// and reported complete at once.
		if (state.bjop.ehew == null)
		{
			enumerator = items.GetEnumerator();
			state.bjop.ehew = enumerator;
			if (!enumerator.MoveNext())
			{
				enumerator.Dispose();
				return true;
			}
		}
		else
		{
			enumerator = (IEnumerator<TItem>)state.bjop.ehew;
		}
		ConverterBase<TItem> converter = ListSerializerBase<TCollection, TItem>.ecpe(ref state);
		do
		{
			// Returning false leaves the enumerator in state with Current on the unwritten item.
			// MoveNext runs only after a successful write, so a resumed call retries that same
			// item.
			if (ValueConverter2.IsDepthExceeded(ref state, writer))
			{
				return false;
			}
			TItem current = enumerator.Current;
			if (!converter.WriteCore(writer, in current, context, ref state))
			{
				return false;
			}
			state.bjop.ehfn();
		}
		while (enumerator.MoveNext());
		enumerator.Dispose();
		return true;
	}
}
