/*
 * Adds one new archive entry holding an XML document that lists the archive's existing entries.
 * Entries whose enhl() value is in a fixed set become Default elements keyed by enhj(). All others
 * become Override elements keyed by enhk(). Each element is empty and carries two attributes.
 */
using System.Collections.Generic;

namespace ZenbeMex;

internal static class FieldUpdater
{
	public static void WriteProperties(PackageArchive archive, bool indent)
	{
		ItemMap<string> defaults = new ItemMap<string>();
		ItemMap<string> overrides = new ItemMap<string>();
		foreach (ArchiveEntry item in archive.cmmi())
		{
			string text = item.enhl();
			if (text != null)
			{
				// Entries with this value are not listed at all; the same value is instead written
				// once as a fixed Default below.
				if (text == StringTable2.Lookup(-2076948572))
				{
					continue;
				}
				if (text == StringTable2.Lookup(-2076875294) || text == StringTable2.Lookup(-2076875542) || text == StringTable2.Lookup(-2076875770) || text == StringTable2.Lookup(-2076875671) || text == StringTable2.Lookup(-2076948507) || text == StringTable2.Lookup(-2076875645) || text == StringTable2.Lookup(-2076875687) || text == StringTable2.Lookup(-2076874995) || text == StringTable2.Lookup(-2076948981) || text == StringTable2.Lookup(-2076948915) || text == StringTable2.Lookup(-2076893282))
				{
					defaults[item.enhj()] = item.enhl();
					continue;
				}
			}
			// An entry whose enhl() is null also lands here, with a null content type.
			overrides.Add(item.enhk(), item.enhl());
		}
		// The new entry is added only after the loop, so it does not list itself.
		ArchiveEntry entry = new ArchiveEntry(StringTable2.Lookup(-2076948806), string.Empty);
		archive.cmmi().annb(entry);
		IndentedXmlWriter writer = new IndentedXmlWriter(entry.enhm(), indent);
		writer.WriteStartDocument(StringTable2.Lookup(-2076948825));
		writer.WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076948781));
		foreach (KeyValuePair<string, string> item2 in defaults)
		{
			WriteDefault(item2.Key, item2.Value, writer);
		}
		// These two Defaults always follow the collected ones, whatever the archive holds.
		WriteDefault(StringTable2.Lookup(-2076935920), StringTable2.Lookup(-2076948572), writer);
		WriteDefault(StringTable2.Lookup(-2076895158), StringTable2.Lookup(-2076875341), writer);
		foreach (KeyValuePair<string, string> item3 in overrides)
		{
			WriteOverride(item3.Key, item3.Value, writer);
		}
		writer.EndDocument();
	}

	private static void WriteDefault(string key, string contentType, IndentedXmlWriter writer)
	{
		writer.WriteStartElement(StringTable2.Lookup(-2076895688));
		writer.WriteAttribute(StringTable2.Lookup(-2076935923), key);
		writer.WriteAttribute(StringTable2.Lookup(-2076935875), contentType);
		writer.EndElement();
	}

	private static void WriteOverride(string partName, string contentType, IndentedXmlWriter writer)
	{
		writer.WriteStartElement(StringTable2.Lookup(-2076935901));
		writer.WriteAttribute(StringTable2.Lookup(-2076935844), partName);
		writer.WriteAttribute(StringTable2.Lookup(-2076935875), contentType);
		writer.EndElement();
	}
}
