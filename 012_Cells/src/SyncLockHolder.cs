/*
 * Picks an IArgumentSource implementation from the type and shape of the values passed in.
 * One-dimensional int, double and object arrays take either names or a flag, and two-dimensional
 * arrays take no extra argument. Any ICollection goes to FormatHelper2.CreateDataView with null
 * lists and true.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class SyncLockHolder
{
	public IArgumentSource CreateData(int[] values, string[] names)
	{
		return new IntegerArray(values, names);
	}

	public IArgumentSource CreateData(int[] values, bool flag)
	{
		return new IntegerArray(values, flag);
	}

	public IArgumentSource CreateData(double[] values, string[] names)
	{
		return new DoubleSequence(values, names);
	}

	public IArgumentSource CreateData(double[] values, bool flag)
	{
		return new DoubleSequence(values, flag);
	}

	public IArgumentSource CreateData(object[] values, string[] names)
	{
		return new lt(values, names);
	}

	public IArgumentSource CreateData(object[] values, bool flag)
	{
		return new lt(values, flag);
	}

	public IArgumentSource CreateData(int[,] values)
	{
		return new eif(values);
	}

	public IArgumentSource CreateData(double[,] values)
	{
		return new brc(values);
	}

	public IArgumentSource CreateData(object[,] values)
	{
		return new fsf(values);
	}

	public IArgumentSource CreateData(ICollection values)
	{
		return FormatHelper2.CreateDataView(values, (List<string>)null, true, (string[])null);
	}
}
