/*
 * Orders bow items by a combined key that weights amjs by 1000 and amjr by 100, comparing the keys
 * by subtraction.
 */
using System.Collections.Generic;

internal sealed class ItemOrderComparer2 : System.Collections.Generic.IComparer<bow>
{
	public ItemOrderComparer2()
	{
	}

	public int Compare(bow d, bow e)
	{
		int @a = d.amjs() * 1000 + d.amjr() * 100 + ((int)e.amjt());
		int b = e.amjs() * 1000 + e.amjr() * 100 + ((int)d.amjt());
		return (@a - b);
	}
}
