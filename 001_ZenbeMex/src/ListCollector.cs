/*
 * Gathers T1 items into a List<T1> held in state.bwei.cpcm, then replaces that list in the same
 * slot with the factory's T0 result. Initialize must run before AddItem, since AddItem casts the
 * slot to List<T1>.
 */
using System.Collections.Generic;

internal sealed class ListCollector<T0, T1> : EnumerableProcessor<T0, T1> where T0 : global::System.Collections.Generic.IEnumerable<T1>
{
	private readonly global::System.Func<global::System.Collections.Generic.IEnumerable<T1>, T0> factory;

	protected override void AddItem(in T1 item, ref WriterState value)
	{
		((List<T1>)value.bwei.cpcm).Add(item);
	}

	internal override bool IsDeferred()
	{
		return false;
	}

	protected override void Initialize(ref ValueReader reader, [CollectionBuilder] ref WriterState state, SerializationContext context)
	{
		state.bwei.cpcm = new List<T1>();
	}

	internal sealed override bool IsSingleResult()
	{
		return true;
	}

	protected override void Complete(ref WriterState state, SerializationContext context)
	{
		state.bwei.cpcm = factory((List<T1>)state.bwei.cpcm);
	}
}
