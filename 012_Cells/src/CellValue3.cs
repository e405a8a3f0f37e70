/*
 * Keeps an ordered list of ResultItem entries for one DiagramShape owner. AddEntry builds an item,
 * appends it and updates the owner: the first entry sets the owner's Label and ReferenceKey, and
 * each later entry stores the first item's Key as its SecondaryKey. AddItem and AddDefault only
 * append, and like AddEntry they return the new index.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class CellValue3 : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	internal DiagramShape owner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static string prefix = StringPool.Lookup(-188262418);

	[IndexerName("cdie")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ResultItem this[int a] => (ResultItem)InnerList[a];

	internal CellValue3(DiagramShape a)
	{
		owner = a;
	}

	public int AddEntry(string a, CellFormat6 b)
	{
		DiagramShape shape = owner;
		// With no format given, the value comes from the workbook reached through GetContext.
		ResultItem item = new ResultItem(this, (b == null) ? GetContext().workbook.bcvr().aijm().bcql : b.bcql);
		InnerList.Add(item);
		// CreatedAt is pushed forward by the item's 1-based position in seconds, e.g. the third
		// item gets +3 s, so items that start with the same time end up ordered.
		item.CreatedAt = item.CreatedAt.AddSeconds(InnerList.Count);
		item.Note = a;
		if (Count == 1)
		{
			shape.Label = StringPool.Lookup(-187699790) + item.Key;
			shape.ReferenceKey = item.Key;
			shape.Model().bicc(prefix + StringPool.Lookup(-188262888) + a + StringPool.Lookup(-187721542));
		}
		else
		{
			shape.Model().bicc(shape.Title() + StringPool.Lookup(-188262678) + a + StringPool.Lookup(-187721542));
			item.SecondaryKey = this[0].Key;
		}
		return InnerList.Count - 1;
	}

	internal Worksheet3 GetContext()
	{
		return owner.Sheet.afpl();
	}

	internal int AddItem(ResultItem a)
	{
		InnerList.Add(a);
		return InnerList.Count - 1;
	}

	internal int AddDefault()
	{
		ResultItem value = new ResultItem(this);
		InnerList.Add(value);
		return InnerList.Count - 1;
	}
}
