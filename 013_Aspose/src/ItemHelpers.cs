/*
 * Finds, creates and rewrites glyph items by kind, comparing jyx() with the requested kind. The
 * record helpers deserialize a glyph's RliFd() bytes into records, pass them through
 * SubItemFilter, and serialize the result back onto the glyph. Each public method throws
 * ArgumentNullException for a null glyph, glyph collection or node collection.
 */
using System;
using System.Collections.Generic;

internal static class ItemHelpers
{
	public static List<Glyph> FindAllOfKind(IEnumerable<Glyph> glyphs, TagId2 kind)
	{
		if (glyphs == null)
		{
			throw new ArgumentNullException(StringTable.d(2013423341));
		}
		List<Glyph> list = new List<Glyph>();
		foreach (Glyph item in glyphs)
		{
			if (item.jyx() == kind)
			{
				list.Add(item);
			}
		}
		return list;
	}

	public static ItemContainer GetOrAddOfKind(List<Glyph> glyphs, TagId2 kind)
	{
		if (glyphs == null)
		{
			throw new ArgumentNullException(StringTable.d(2013423312));
		}
		// Only an ItemContainer counts: a glyph of the same kind but another type is passed over,
		// and a new container is appended to the caller's list.
		ItemContainer container = FindFirstOfKind<ItemContainer>(glyphs, kind);
		if (container != null)
		{
			return container;
		}
		container = new ItemContainer(kind);
		glyphs.Add(container);
		return container;
	}

	public static List<DocumentNode> ConvertMatching(Glyph glyph)
	{
		if (glyph == null)
		{
			throw new ArgumentNullException(StringTable.d(2013423303));
		}
		List<DocumentNode> list = new List<DocumentNode>();
		foreach (DataRecord item in ReadRecords(glyph))
		{
			if (SubItemFilter.d(item.d()))
			{
				list.Add(SubItemConverter.d(item));
			}
		}
		return list;
	}

	public static void ReplaceItems(Glyph glyph, IEnumerable<DocumentNode> nodes)
	{
		if (glyph == null)
		{
			throw new ArgumentNullException(StringTable.d(2013423306));
		}
		if (nodes == null)
		{
			throw new ArgumentNullException(StringTable.d(2013423281));
		}
		List<DataRecord> list = ReadRecords(glyph);
		// Existing records pass through one SubItemFilter.d overload and the new nodes through
		// another; the combined list replaces the glyph's stored bytes.
		list = SubItemFilter.d((IEnumerable<DataRecord>)list);
		list.AddRange(SubItemFilter.d(nodes));
		glyph.RliFd(RecordSerializer.Serialize(list));
	}

	public static T FindFirstOfKind<T>(IEnumerable<Glyph> glyphs, TagId2 kind) where T : Glyph
	{
		if (glyphs == null)
		{
			throw new ArgumentNullException(StringTable.d(2013423268));
		}
		foreach (Glyph item in glyphs)
		{
			if (item is T && item.jyx() == kind)
			{
				return (T)item;
			}
		}
		return null;
	}

	private static List<DataRecord> ReadRecords(Glyph glyph)
	{
		// A glyph with no stored bytes yields an empty list, so callers get a list rather than
		// null.
		if (glyph.RliFd() == null)
		{
			return new List<DataRecord>();
		}
		return RecordSerializer.Deserialize((byte[])glyph.RliFd());
	}
}
