/*
 * Writes one markup element for the worksheet collection's key/value entries. A fixed set of
 * attribute calls comes first, then one child per entry with its value. Keyed entries are preceded
 * once by an extra element that is started only when the first keyed entry appears.
 */
using System.Diagnostics;

internal sealed class ContentWriter2 : WriterBase3
{
	internal ContentWriter2(BuildContext context)
	{
		// The entry collection is captured when the writer is built, so WriteBody writes the
		// entries present at construction.
		this.entries = context.bbar.GetWorksheets().bcvm;
	}

	internal override void WriteBody(MarkupWriter writer)
	{
		KeyValueEntry entry = default(KeyValueEntry);
		writer.thi();
		writer.thj(StringPool.Lookup(-188006383));
		writer.thi(StringPool.Lookup(-187696177), StringPool.Lookup(-188006173));
		writer.thi(StringPool.Lookup(-187903718), StringPool.Lookup(-187903509));
		writer.thi(StringPool.Lookup(-188010193), StringPool.Lookup(-187886137));
		writer.thi(StringPool.Lookup(-187841548), Defaults2.bvru);
		// Stays true until the first entry with a non-null Key opens the extra element, so that
		// element is started at most once.
		bool flag = true;
		foreach (KeyValueEntry current in this.entries.akky)
		{
			entry = current;
			if (entry.Key == null)
			{
				writer.thj(StringPool.Lookup(-188006232));
			}
			else
			{
				if (flag)
				{
					writer.thj(StringPool.Lookup(-188006209));
					flag = false;
				}
				writer.thj(StringPool.Lookup(-187747941));
				writer.thh(StringPool.Lookup(-187747854), entry.Key);
			}
			writer.thl(entry.Value);
			writer.thh();
		}
		// The matching extra thh call is made only when some entry had a key, which keeps it
		// paired with the one-time thj above.
		if (!flag)
		{
			writer.thh();
		}
		writer.thh();
		writer.thj();
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ItemCollection8 entries;
}
