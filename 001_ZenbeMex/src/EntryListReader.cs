/*
 * Reads custom-property entries from an embedded package part into a fresh list on the context;
 * nothing changes when the part is absent.
 */
using System.Collections.Generic;

internal static class EntryListReader
{
	internal static void ReadEntries(DocumentContext3 ac)
	{
		EmbeddedPart bd = ac.GetPackage().didt(new string[] { StringTable.cgza(1247346345) });
		if (bd == null)
		{
			return;
		}
		TokenReader4 r = new TokenReader4(bd.byeb());
		ac.czir(new List<CustomProperty>());
		// The reader is stored on the context before the loop because ReadEntry receives only the
		// context.
		ac.cziu(r);
		while (r.aaux(StringTable.cgza(1247621595)))
		{
			if (r.aavj() == StringTable.cgza(1247762456))
			{
				EntryListReader.ReadEntry(ac);
			}
			else
			{
				r.aauy();
			}
		}
	}

	private static void ReadEntry(DocumentContext3 ac)
	{
		// An entry whose dmou() is null after dmop is dropped.
		CustomProperty b = new CustomProperty();
		b.dmop(ac);
		if (b.dmou() != null)
		{
			ac.czka().Add(b);
		}
	}
}
