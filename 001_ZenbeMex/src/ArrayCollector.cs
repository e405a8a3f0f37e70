/*
 * Collects read elements into a List<U2> kept in the cursor state's dfgp slot and turns it into a
 * U2[] at the end. It also writes an array's elements one at a time and can stop and resume
 * partway through. Calls must come in this order: BeginCollection creates the list, AddItem
 * appends to it, and EndCollection swaps the list for the array.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ArrayCollector<T, U2> : CollectorBase<U2[], U2>
{
	public ArrayCollector()
	{
	}

	[SpecialName]
	internal override bool CanSkipInit()
	{
		return false;
	}

	protected override void AddItem(in U2 item, ref CursorState persistedParticle)
	{
		((List<U2>)persistedParticle.current.dfgp).Add(item);
	}

	[SpecialName]
	internal override bool CanSkipFinish()
	{
		return false;
	}

	protected override void BeginCollection(ref Reader2 reader, [Argument] ref CursorState persistedParticle, SerializationContext context)
	{
		persistedParticle.current.dfgp = new List<U2>();
	}

	[SpecialName]
	internal sealed override bool RequiresFinish()
	{
		return true;
	}

	protected override void EndCollection(ref CursorState persistedParticle, SerializationContext context)
	{
		List<U2> source = (List<U2>)persistedParticle.current.dfgp;
		persistedParticle.current.dfgp = source.ToArray();
	}

	protected override bool ReadElements(ValueWriter writer, U2[] items, SerializationContext context, ref WriteState persistingState)
	{
		// The loop resumes from the index saved in the write state, so a call that stopped earlier
		// does not write elements twice.
		int num = persistingState.ccdm.cvsh;
		ElementReader2<U2> itemPersister = StateProcessor<U2[], U2>.GetCachedValue(ref persistingState);
		// The stoppable path runs unless acyg() is true and cvsm has no value; otherwise the loop
		// below writes every remaining element without any chance to stop.
		if (!itemPersister.acyg() || persistingState.ccdm.cvsm.HasValue)
		{
			while (num < items.Length)
			{
				U2 item = items[num];
				if (!itemPersister.deec(writer, in item, context, ref persistingState))
				{
					// The element that did not finish is saved as the resume point, so the next
					// call retries it.
					persistingState.ccdm.cvsh = num;
					return false;
				}
				persistingState.ccdm.cvso();
				if (JsonConverter.acyc(ref persistingState, writer))
				{
					// This element finished, so the resume point is the one after it.
					persistingState.ccdm.cvsh = ++num;
					return false;
				}
				num++;
			}
			return true;
		}
		while (num < items.Length)
		{
			itemPersister.zvh(writer, items[num], context);
			num++;
		}
		return true;
	}
}
