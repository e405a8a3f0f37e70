/*
 * Writes an IEnumerable<T1> one element at a time, in a way that can be resumed. The enumerator is
 * parked in state.ccdm.cvrx. When acyc or an element write reports false, the method returns false
 * and leaves the enumerator there, so the next call resumes at the same Current element.
 */
using System.Collections.Generic;

abstract class CollectorBase<T0, T1> : StateProcessor<T0, T1> where T0 : IEnumerable<T1>
{
	#region Constructors

	protected CollectorBase()
	{
	}

	#endregion

	#region Overrides

	internal override bool ShouldEnumerate()
	{
		return true;
	}

	protected override bool ProcessValue(ValueWriter writer, T0 items, SerializationContext context, ref WriteState state)
	{
		IEnumerator<T1> enumerator;
		if (state.ccdm.cvrx == null)
		{
			enumerator = items.GetEnumerator();
			state.ccdm.cvrx = enumerator;
			// An empty sequence is disposed and reported complete without fetching the cached
			// element writer.
			if (!enumerator.MoveNext())
			{
				enumerator.Dispose();
				return true;
			}
		}
		else
			enumerator = (IEnumerator<T1>) state.ccdm.cvrx;

		ElementReader2<T1> elementWriter = StateProcessor<T0, T1>.GetCachedValue(ref state);
		do
		{
			if (JsonConverter.acyc(ref state, writer))
				return false;

			T1 current = enumerator.Current;
			if (!elementWriter.WriteWithState(writer, in current, context, ref state))
				return false;

			state.ccdm.cvso();
		} while (enumerator.MoveNext());

		enumerator.Dispose();
		return true;
	}

	#endregion
}
