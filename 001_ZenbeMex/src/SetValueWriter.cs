/*
 * Collects deserialized items into the set held in state.bwei.cpcm. After the base read, a
 * read-only set is dropped and reported through ErrorReporter3.epis. A HashSet factory is supplied
 * when none is set and the target type accepts HashSet<T1>.
 */
using System.Collections.Generic;

internal sealed class SetValueWriter<T0, T1> : EnumerableProcessor<T0, T1> where T0 : ISet<T1>
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool abod()
	{
		return true;
	}

	protected override void zqg(in T1 item, ref WriterState state)
	{
		T0 val = (T0)state.bwei.cpcm;
		val.Add(item);
		if (bxto())
		{
			// If T0 is a value type, val is an unboxed copy, so the added item is kept only
			// through this write-back.
			state.bwei.cpcm = val;
		}
	}

	protected override void zqi(ref ValueReader reader, ref WriterState state, SerializationContext context)
	{
		base.zqi(ref reader, ref state, context);
		if (((T0)state.bwei.cpcm).IsReadOnly)
		{
			state.bwei.cpcm = null;
			ErrorReporter3.epis(aaky(), ref reader, ref state);
		}
	}

	internal override void aaky(DelegateFactories factories, SerializationContext context)
	{
		if (factories.fkpr == null && aaky().IsAssignableFrom(typeof(HashSet<T1>)))
		{
			factories.fkpr = () => new HashSet<T1>();
		}
	}
}
