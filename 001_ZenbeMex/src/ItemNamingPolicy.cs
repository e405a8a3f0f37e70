/*
 * Supplies SignatureWriter2 with the pieces it needs: a relationship listing written to the
 * signature stream, rules for excluding parts, numbered names for signature and timestamp parts,
 * and the signing call. WriteRelationship gathers the ids of non-external items whose target parts
 * pass IsExcluded and adds generated names chosen by the part's content type. It writes the
 * listing only when an id was counted or HasSignedExtension holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;
using ZenbeMex.DigitalSignatures;

internal sealed class ItemNamingPolicy : SignatureWriter2
{
	/// <summary>
	/// Exact part paths that IsExcluded rejects. The static constructor fills the list once, and
	/// every instance shares it.
	/// </summary>
	private static readonly List<string> excludedNames;

	internal ItemNamingPolicy(Document3 d)
		: base(d, false)
	{
	}

	static ItemNamingPolicy()
	{
		excludedNames = new List<string>();
		excludedNames.Add(StringTable.Get(1247108029));
		excludedNames.Add(StringTable.Get(1247636452));
		excludedNames.Add(StringTable.Get(1247203472));
		excludedNames.Add(StringTable.Get(1247317668));
	}

	/// <summary>
	/// A null e means the document's own items; otherwise the items of part e are used.
	/// </summary>
	protected override void WriteRelationship(Document3 d, PackageFolder e, SignatureStream x)
	{
		NamedItem relationship = new NamedItem(FileNameUtil.GetRelationshipPath((e == null) ? string.Empty : e.GetPath()), StringTable.Get(1247110303));
		ItemSink sink = (ItemSink)(object)ItemField.Create(StringTable.Get(1247317834));
		relationship.GetChildren().Add((ItemField)(object)sink);
		ItemCollection2 items = ((e == null) ? d.GetItems() : e.GetItems());
		int count = 0;
		foreach (ItemEntry item in items)
		{
			if (!item.IsExternal())
			{
				// At document level the target is formatted into a part path; for a part, the
				// target is resolved relative to e. A target with no part gives null, which
				// IsExcluded rejects.
				PackageFolder part = ((e == null) ? d.GetPart(string.Format(StringTable.Get(1247210197), item.GetTarget())) : d.GetPart(e.ResolveTarget(item)));
				if (!IsExcluded(part))
				{
					sink.AddEntry(item.GetId());
					// count covers only item ids; the generated names added below do not count
					// toward writing the listing.
					count++;
				}
			}
		}
		NameGenerator generator = NameGenerator.Create(ContainsExpandedEntry(d));
		ItemFlag flag = new ItemFlag(false);
		if (e != null)
		{
			if (e.GetContentType() == StringTable.Get(1247203829))
			{
				sink.AddEntry(generator.GetDocumentName());
				sink.AddEntry(generator.GetDocumentRelsName());
				sink.AddEntry(generator.GetContentTypesName());
			}
			else if (e.GetContentType() == StringTable.Get(1247205959))
			{
				sink.AddEntry(generator.GetStylesName());
				sink.AddEntry(generator.GetSettingsName());
				sink.AddEntry(flag.GetName());
			}
		}
		else
		{
			sink.AddEntry(flag.GetName());
		}
		relationship.GetChildren().Add(ItemField.Create(StringTable.Get(1247319370)));
		// With e null, HasSignedExtension returns true, so the document-level listing is always
		// written.
		if (count > 0 || HasSignedExtension(e))
		{
			x.Write(relationship);
		}
	}

	private static bool ContainsExpandedEntry(Document3 d)
	{
		string item = NameGenerator.Create(true).GetExpandedName();
		foreach (ItemEntry item2 in d.GetItems())
		{
			if (item2.GetId() == item)
			{
				return true;
			}
		}
		return false;
	}

	private static bool HasSignedExtension(PackageFolder d)
	{
		if (d == null)
		{
			return true;
		}
		string extension = Path.GetExtension(d.GetPath());
		if (!(extension == StringTable.Get(1247317645)) && !(extension == StringTable.Get(1247317625)))
		{
			return false;
		}
		return true;
	}

	protected override string GetSignatureName()
	{
		return StringTable.Get(1247317620);
	}

	protected override string GetPartName(Document3 d)
	{
		int num = 1;
		// Finds the lowest number from 1 not yet used by a part: with parts 1 and 2 present, the
		// name for 3 is returned. GetTimestampName does the same with its own pattern.
		while (d.GetPart(string.Format(StringTable.Get(1247317564), num)) != null)
		{
			num++;
		}
		return string.Format(StringTable.Get(1247317564), num);
	}

	protected override MemoryStream BuildSignature(SignatureStream d, DigitalSignature e)
	{
		return new SignatureWriter().Sign(d, e);
	}

	protected override string GetTimestampName(Document3 d)
	{
		int num = 1;
		while (d.GetPart(string.Format(StringTable.Get(1247317494), num)) != null)
		{
			num++;
		}
		return string.Format(StringTable.Get(1247317494), num);
	}

	protected override bool IsExcluded(PackageFolder d)
	{
		if (d == null)
		{
			return true;
		}
		if (d.GetPath().Contains(StringTable.Get(1247317429)))
		{
			return true;
		}
		if (excludedNames.Contains(d.GetPath()))
		{
			return true;
		}
		if (d.GetContentType() == StringTable.Get(1247318009) || d.GetContentType() == StringTable.Get(1247110222) || d.GetContentType() == StringTable.Get(1247110144))
		{
			return true;
		}
		return false;
	}
}
