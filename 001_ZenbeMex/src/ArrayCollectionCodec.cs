/*
 * Reads an array by collecting items into a List kept in state.bwei.cpcm and swapping it for an
 * array at the end. It writes an array element by element and can stop and resume partway.
 * InitializeTarget must run first, AddItem fills the list and ToArrayResult replaces it.
 */
using System.Collections.Generic;

internal sealed class ArrayCollectionCodec<T0, T1> : EnumerableProcessor<T1[], T1>
{
	internal override bool IsTerminal
	{
		get
		{
			return false;
		}
	}

	protected override void AddItem(in T1 item, ref WriterState state)
	{
		((List<T1>)state.bwei.cpcm).Add(item);
	}

	internal override bool IsEmptyAllowed
	{
		get
		{
			return false;
		}
	}

	protected override void InitializeTarget(ref ValueReader reader, [CollectionBuilder] ref WriterState state, SerializationContext context)
	{
		state.bwei.cpcm = new List<T1>();
	}

	internal sealed override bool IsTerminal2
	{
		get
		{
			return true;
		}
	}

	protected override void ToArrayResult(ref WriterState state, SerializationContext context)
	{
		List<T1> items = (List<T1>)state.bwei.cpcm;
		state.bwei.cpcm = items.ToArray();
	}

	protected override bool TryProcessItems(JsonWriter2 writer, T1[] value, SerializationContext context, ref SerializationState state)
	{
		// Resuming starts at the index saved in state.bjop.ehfg, so an interrupted write continues
		// at the element where it stopped.
		int index = state.bjop.ehfg;
		ConverterBase<T1> converter = ListSerializerBase<T1[], T1>.ecpe(ref state);
		// On this path all remaining elements are written in one pass and no resume index is
		// saved.
		if (converter.IsOptional() && !state.bjop.ehfl.HasValue)
		{
			for (; index < value.Length; index++)
			{
				converter.WriteValue2(writer, value[index], context);
			}
			return true;
		}
		for (; index < value.Length; index++)
		{
			T1 item = value[index];
			if (!converter.WriteCore(writer, in item, context, ref state))
			{
				// The failed element is saved so a retry writes it again. With five elements,
				// failing at index 2 stores 2.
				state.bjop.ehfg = index;
				return false;
			}
			state.bjop.ehfn();
			if (!ValueConverter2.IsDepthExceeded(ref state, writer))
			{
				continue;
			}
			// The element was already written, so the next index is saved: exceeding depth after
			// index 2 stores 3.
			state.bjop.ehfg = ++index;
			return false;
		}
		return true;
	}
}
