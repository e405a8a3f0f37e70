/*
 * A list of palette entries with lookup by antj and a copy that rebuilds every entry and its
 * color.
 */
using System.Collections.Generic;

internal sealed class ItemList4 : List<PaletteEntry>
{
	/// <summary>
	/// Linear scan; with duplicate ids the first match wins, and null means no match.
	/// </summary>
	internal PaletteEntry FindById(int id)
	{
		foreach (PaletteEntry item in this)
		{
			if (item.antj == id)
			{
				return item;
			}
		}
		return null;
	}

	internal void CopyFrom(ItemList4 source, CopyContext context)
	{
		Clear();
		foreach (PaletteEntry item in source)
		{
			PaletteEntry entry = new PaletteEntry();
			entry.antj = item.antj;
			if (item.antk != null)
			{
				entry.antk = new CellColor(item.antk.anil());
				entry.antk.anii(item.antk, context);
			}
			Add(entry);
		}
	}
}
