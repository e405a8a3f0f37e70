/*
 * Prepares a document's custom XML parts before saving. For OOXML options it drops parts whose XML
 * is invalid. For DOCX output it finds parts with an Id that passes StringHelper.IsValid but fails
 * the case-insensitive idPattern. Each such part either gets a fresh upper-case GUID, with the
 * old-to-new pair stored in idMap, or only triggers a hint, depending on the compatibility mode.
 * SyncContentControl then reads idMap to re-point content-control mappings that still name an old
 * Id, so it depends on SyncCustomXmlParts having run first for the same document. All warnings go
 * to the source document's WarningCallback when one is set.
 */
using System;

using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.Saving;

internal sealed class CustomXmlValidator
{
	internal CustomXmlValidator(SaveContext d)
	{
		saveContext = d;
	}

	internal void SyncCustomXmlParts(Document d)
	{
		if (saveContext.saveOptions is OoxmlSaveOptions)
		{
			RemoveInvalidParts(d);
		}
		if (!saveContext.IsDocxFormat())
		{
			return;
		}
		// Each call resets the map, so only the renames from the latest SyncCustomXmlParts call
		// are visible to SyncContentControl.
		idMap.Clear();
		// The matching parts are gathered into a separate list before any Id is changed.
		System.Collections.Generic.IEnumerable<CustomXmlPart> enumerable = CollectPartsWithForeignIds(d);
		foreach (CustomXmlPart item in enumerable)
		{
			string id = item.Id;
			if (GetCompatMode() != CompatMode.None)
			{
				item.Id = System.Guid.NewGuid().ToString(StringTable2.Lookup(-2076887890)).ToUpper();
				// If two parts share an old Id, only the first new Id is recorded, so mappings to
				// that Id follow the first renamed part.
				if (!idMap.ContainsKey(id))
					idMap.Add(id, item.Id);
				Warn(WarningType.MinorFormattingLoss, WarningSource.Validator, string.Format(StringTable2.Lookup(-2076688756), id, item.Id));
			}
			else
			{
				Warn(WarningType.Hint, WarningSource.Validator, string.Format(StringTable2.Lookup(-2076692221), item.Id));
			}
		}
	}

	internal void SyncContentControl(StructuredDocumentTag d, TimeZoneContext e)
	{
		if (!saveContext.IsDocxFormat())
		{
			return;
		}
		XmlMapping xmlMapping = d.XmlMapping;
		if (xmlMapping.IsEmpty())
		{
			return;
		}
		// An unbound mapping may still carry an Id renamed above, so it is translated through
		// idMap. A bound, date-mapped control instead writes its formatted date into the mapped
		// XML and marks that store item as updated in e.
		if (xmlMapping.CustomXmlPart == null)
		{
			if (idMap.ContainsKey(xmlMapping.StoreItemId))
			{
				xmlMapping.SetStoreItemId(idMap[xmlMapping.StoreItemId]);
			}
		}
		else if (d.IsDateMapped())
		{
			xmlMapping.SetMappedValue(d.FullDate.ToString(d.DateDisplayFormat));
			e.MarkUpdated(xmlMapping.StoreItemId);
		}
	}

	private void RemoveInvalidParts(Document d)
	{
		// The loop runs backwards so RemoveAt never shifts an index that has not yet been visited.
		for (int i = d.CustomXmlParts.Count - 1; i >= 0; i--)
		{
			CustomXmlPart customXmlPart = d.CustomXmlParts[i];
			if (!customXmlPart.IsValidXml())
			{
				d.CustomXmlParts.RemoveAt(i);
				Warn(WarningType.DataLossCategory, WarningSource.Validator, string.Format(StringTable2.Lookup(-2076692046), customXmlPart.Id));
			}
		}
	}

	private static System.Collections.Generic.List<CustomXmlPart> CollectPartsWithForeignIds(Document d)
	{
		System.Collections.Generic.List<CustomXmlPart> list = new System.Collections.Generic.List<CustomXmlPart>();
		System.Collections.Generic.IEnumerator<CustomXmlPart> enumerator = d.CustomXmlParts.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				CustomXmlPart current = enumerator.Current;
				if (StringHelper.IsValid(current.Id) && !MatchesIdPattern(current.Id))
				{
					list.Add(current);
				}
			}
		}
		finally
		{
			enumerator.Dispose();
		}
		return list;
	}

	private static bool MatchesIdPattern(string d)
	{
		return idPattern.IsMatch(d);
	}

	private void Warn(WarningType d, WarningSource e, string x)
	{
		if (saveContext.SourceDocument.WarningCallback != null)
		{
			saveContext.SourceDocument.WarningCallback.Warning(new WarningInfo(d, e, x));
		}
	}

	private CompatMode GetCompatMode()
	{
		return ParseState3.GetCompatMode(saveContext.SourceDocument.GetOriginalCompliance(), saveContext.saveOptions as OoxmlSaveOptions);
	}

	/// <summary>
	/// The pattern is matched case-insensitively and is compiled once for all instances.
	/// </summary>
	private static readonly System.Text.RegularExpressions.Regex idPattern = new System.Text.RegularExpressions.Regex(StringTable2.Lookup(-2076688824), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

	private readonly SaveContext saveContext;

	private readonly LookupTable2<string> idMap = new LookupTable2<string>();
}
