/*
 * Reads and writes a record made of a kind and up to three names. The binary layout is two ints
 * followed by length-prefixed strings. Read maps stored type 1 to kind 2, maps types 2 and 3 to
 * kind 1, and returns null for any other type; Write stores kind 2 as 1 and every other kind as 2.
 */
using System.IO;


internal sealed class NameRecord
{
	private readonly EntryKind3 kind;

	private readonly string primaryName;

	private readonly string secondaryName;

	private readonly string tertiaryName;

	internal NameRecord(EntryKind3 kind, string primaryName, string secondaryName, string tertiaryName)
	{
		this.kind = kind;
		this.primaryName = primaryName;
		this.secondaryName = secondaryName;
		this.tertiaryName = tertiaryName;
	}

	internal static NameRecord Read(BinaryReader reader)
	{
		// The leading int is read and discarded; Write puts 1281 in that place.
		reader.ReadInt32();
		EntryKind3 entryKind;
		switch (reader.ReadInt32())
		{
		default:
			return null;
		case 1:
			entryKind = (EntryKind3)2;
			break;
		case 2:
		case 3:
			entryKind = (EntryKind3)1;
			break;
		}
		string primary = OleEmbedding.ReadLengthPrefixedString(reader);
		string secondary = string.Empty;
		string tertiary = string.Empty;
		// Only kind 2 carries the second and third names. For the other kind, two ints stand in
		// their place and are skipped, which leaves both names empty.
		if (entryKind == (EntryKind3)2)
		{
			secondary = OleEmbedding.ReadLengthPrefixedString(reader);
			tertiary = OleEmbedding.ReadLengthPrefixedString(reader);
		}
		else
		{
			reader.ReadInt32();
			reader.ReadInt32();
		}
		return new NameRecord(entryKind, primary, secondary, tertiary);
	}

	internal void Write(BinaryWriter writer)
	{
		writer.Write(1281);
		// Type 3 is never written back, so a record read as 3 is written as 2.
		writer.Write((kind == (EntryKind3)2) ? 1 : 2);
		OleEmbedding.WriteLengthPrefixedString(writer, primaryName);
		OleEmbedding.WriteOptionalString(writer, secondaryName);
		OleEmbedding.WriteOptionalString(writer, tertiaryName);
	}

	internal EntryKind3 GetKind()
	{
		return kind;
	}

	internal string GetPrimaryName()
	{
		return primaryName;
	}

	internal string GetSecondaryName()
	{
		return secondaryName;
	}

	internal string GetTertiaryName()
	{
		return tertiaryName;
	}
}
