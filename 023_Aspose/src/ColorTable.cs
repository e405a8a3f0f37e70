using System.Collections.Generic;

internal sealed class ColorTable : ColorTableBase, IRangeCopier, IAdjustable
{
	public ColorTable(ColorEntry[] entries)
		: base(entries)
	{
	}

	/// <summary>
	/// Fills entries from values starting at offset, converting each int with
	/// PixelConverter.ToGrayComplex.
	/// </summary>
	public void CopyFrom(IList<int> values, int offset)
	{
		// The count runs to the end of values: 10 values with offset 2 copy at most 8 entries. A
		// negative count copies nothing.
		int count = System.Math.Min(values.Count - offset, this.entries.Length);
		ColorEntry[] target = this.entries;
		// The int[] branch indexes the array directly; both branches produce the same result.
		if (values is int[])
		{
			int[] array = (int[])values;
			for (int i = 0; i < count; i++)
			{
				target[i] = PixelConverter.ToGrayComplex(array[i + offset]);
			}
			return;
		}
		for (int j = 0; j < count; j++)
		{
			target[j] = PixelConverter.ToGrayComplex(values[j + offset]);
		}
	}
}
