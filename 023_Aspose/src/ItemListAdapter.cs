using System;
using System.Collections.Generic;


internal sealed class ItemListAdapter : ListAdapterBase, IRangeCopier, IAdjustable
{
	// Methods
	public ItemListAdapter(IList<ColorEntry> entries) : base(entries)
	{
		xMiFd(true);
	}
	public void CopyFrom(IList<int> values, int offset)
	{
		int i;
		int j;
		// Copies at most the values left after offset. For example, 10 values at offset 2 copy up
		// to 8, also limited by the target's length.
		int count = Math.Min(values.Count - offset, this.d.Count);
		IList<ColorEntry> target = this.d;
		// An int[] is indexed directly; any other list goes through its indexer.
		if (values is int[] array)
		{
			for (i = 0; i < count; i++)
			{
				target[i] = PixelConverter.ToGrayComplex(array[i + offset]);
			}
		}
		else
		{
			for (j = 0; j < count; j++)
			{
				target[j] = PixelConverter.ToGrayComplex(values[j + offset]);
			}
		}
	}

}
