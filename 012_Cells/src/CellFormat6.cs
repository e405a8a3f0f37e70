/*
 * Holds a title, source and description through paired getter and setter methods, and gives each
 * instance an identifier built from a new GUID placed between two pooled strings. Matches compares
 * title, source and description but ignores the identifier, while Duplicate copies those three
 * fields under a newly generated identifier.
 */
using System;

internal sealed partial class CellFormat6
{
	internal string title;

	internal string uniqueId;

	internal string source;

	internal string description;

	public string Title() => title;

	public void Title(string a) => title = a;

	public string Source() => source;

	public void Source(string a) => source = a;

	public string Description() => description;

	public void Description(string a) => description = a;

	internal CellFormat6(string a, string b, string e)
	{
		Guid guid = Guid.NewGuid();
		uniqueId = StringPool.Lookup(-187699798) + guid.ToString() + StringPool.Lookup(-187720493);
		// A null description argument is replaced with a pooled string, so only title and source
		// can stay null after construction.
		description = ((e != null) ? e : StringPool.Lookup(-188262581));
		title = a;
		source = b;
	}

	internal bool Matches(CellFormat6 a)
	{
		if (title == a.title && source == a.source)
		{
			return description == a.description;
		}
		return false;
	}

	internal static CellFormat6 Duplicate(CellFormat6 a)
	{
		Guid guid = Guid.NewGuid();
		return new CellFormat6
		{
			title = a.title,
			uniqueId = StringPool.Lookup(-187699798) + guid.ToString() + StringPool.Lookup(-187720493),
			source = a.source,
			description = a.description
		};
	}
}
