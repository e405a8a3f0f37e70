/*
 * Writes a relationships part for the package root and one for each entry that has relationships,
 * each as a new archive entry. BuildRelationshipTarget derives each part's name from its owner's
 * name. WriteRelationships emits each relationship as an element and then appends the finished
 * entry.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Writes the relationship parts of a package.
/// </summary>
internal static class LayoutUpdater
{
	/// <summary>
	/// Writes the root relationships and the relationships of every entry that has any.
	/// </summary>
	public static void WriteParts(ArchiveBase archive, bool indent)
	{
		WriteRelationships(archive, archive.GetRootRelationships(), string.Empty, indent);

		// Entries are gathered first because WriteRelationships adds to archive.GetEntries(), so
		// looping that collection directly would also meet the parts being added.
		List<ArchiveEntry> entriesWithRelationships = new List<ArchiveEntry>();
		foreach (ArchiveEntry entry in archive.GetEntries())
		{
			if (entry.GetRelationships().GetCount() > 0)
				entriesWithRelationships.Add(entry);
		}

		foreach (ArchiveEntry entry in entriesWithRelationships)
		{
			WriteRelationships(archive, entry.GetRelationships(), entry.GetName(), indent);
		}
	}

	/// <summary>
	/// Builds the name of the relationships part that belongs to the given part.
	/// </summary>
	public static string BuildRelationshipTarget(string name)
	{
		// With no slash, slashIndex is -1, so folder is empty and fileName is the whole name; for
		// the root's empty name both are empty. Example: a/b.xml gives folder a/ and fileName
		// b.xml.
		int slashIndex = name.LastIndexOf('/');
		string folder = name.Substring(0, slashIndex + 1);
		string fileName = name.Substring(slashIndex + 1);
		return string.Format(
			StringTable2.Lookup(-2076934952),
			folder.StartsWith(StringTable2.Lookup(-2076934812), StringComparison.Ordinal) ? string.Empty : StringTable2.Lookup(-2076934812),
			folder,
			fileName);
	}

	private static void WriteRelationships(ArchiveBase archive, PartCollection relationships, string name, bool indent)
	{
		ArchiveEntry entry = new ArchiveEntry(BuildRelationshipTarget(name), StringTable2.Lookup(-2076948572));
		IndentedXmlWriter writer = new IndentedXmlWriter(entry.GetStream(), indent);
		writer.WriteStartDocument(StringTable2.Lookup(-2076934686));
		writer.WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076934971));

		foreach (PackageRelationship relationship in relationships)
		{
			writer.WriteStartElement(StringTable2.Lookup(-2076934731));
			writer.WriteAttribute(StringTable2.Lookup(-2076897764), relationship.GetId());
			writer.WriteAttribute(StringTable2.Lookup(-2076934694), relationship.GetRelationshipType());
			writer.WriteAttribute(StringTable2.Lookup(-2076934697), relationship.GetTarget());
			// Only external relationships get the extra attribute.
			if (relationship.IsExternal())
				writer.WriteAttribute(StringTable2.Lookup(-2076934718), StringTable2.Lookup(-2076934671));
			writer.EndElement();
		}

		writer.EndDocument();
		archive.GetEntries().Add(entry);
	}
}
