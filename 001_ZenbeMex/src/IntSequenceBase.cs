/*
 * Abstract source of int sequences keyed by a permutation index, with helpers that count the
 * values and read the first one.
 */
using System.Collections.Generic;

internal abstract class IntSequenceBase
{
	public abstract IntEnumeratorBase EnumerateValues(int ipermutation);

	protected IntSequenceBase()
	{
	}

	internal int CountValues(int ipermutation)
	{
		int num = 0;
		foreach (int value in EnumerateValues(ipermutation))
		{
			num++;
		}

		return num;
	}

	internal int FirstValue(int ipermutation)
	{
		IEnumerator<int> enumerator = EnumerateValues(ipermutation);
		// The MoveNext result is not checked, so for an empty sequence the value depends on
		// Current after a false MoveNext.
		enumerator.MoveNext();
		return enumerator.Current;
	}
}
