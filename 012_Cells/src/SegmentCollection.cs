/*
 * Wraps a fixed array of IValueArray entries behind IReaderSource and sends each indexed read or
 * writer request to the entry at that index. GetPosition returns the largest rhf() over the
 * non-null entries, or 0 when every entry is null or the array is empty. SetCount returns one
 * entry's rhf(), or 0 if that entry is null.
 */
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class SegmentCollection : IReaderSource
{
	private readonly IValueArray[] valueArrays;

	public SegmentCollection(IValueArray[] valueArrays)
	{
		this.valueArrays = valueArrays;
	}

	[SpecialName]
	public int GetCount()
	{
		return valueArrays.Length;
	}

	public int GetPosition()
	{
		int max = 0;
		IValueArray[] array = valueArrays;
		foreach (IValueArray valueArray in array)
		{
			if (valueArray != null && valueArray.rhf() > max)
			{
				max = valueArray.rhf();
			}
		}
		return max;
	}

	public int SetCount(int index)
	{
		if (valueArrays[index] == null)
		{
			return 0;
		}
		return valueArrays[index].rhf();
	}

	public IValueArray GetReader(int index)
	{
		return valueArrays[index];
	}

	public ArrayLayout GetWriter(int index)
	{
		return valueArrays[index].rhe();
	}

	public bool Equals(IReaderSource other)
	{
		if (other is SegmentCollection)
		{
			// Equality means sharing the same array instance; two collections over separate arrays
			// with identical entries are not equal.
			return ((SegmentCollection)other).valueArrays == valueArrays;
		}
		return false;
	}

	public bool ReadInto(int index, int position, Cell2 cell)
	{
		return valueArrays[index].rhe(position, cell);
	}

	public Cell2 ReadAt(int index, int position)
	{
		return valueArrays[index].rhe(position);
	}

	public Expression2 ReadWith(int index, int position, EvalContext2 context)
	{
		return valueArrays[index].rhe(position, context);
	}

	public object ReadValue(int index, int position, EvalContext context)
	{
		return valueArrays[index].rhe(position, context);
	}

	public void ReadText(int index, int position, StringBuilder builder, FormatOptions2 options)
	{
		valueArrays[index].rhe(position, builder, options);
	}
}
