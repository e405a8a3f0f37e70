/*
 * Writes the list tables into a binary stream in the order definitions, overrides, names, and
 * records each section's offset and length in the file info. Every section starts at the current
 * stream position, so the caller must position the writer first. Definitions and overrides each
 * write their fixed records before their per-level data. Level records come from the level's font
 * and paragraph writers, whose byte blocks are length-prefixed.
 */
using System.Collections.Specialized;
using System.IO;

internal sealed class ListDataWriter
{
	private readonly ZenbeMex.Lists.ListCollection lists;

	private readonly ListWriter listWriter;

	private readonly FontWriter2 fontWriter;

	private BinaryWriter writer;

	internal ListDataWriter(DocumentWriterContext d, ZenbeMex.Lists.ListCollection e)
	{
		lists = e;
		listWriter = new ListWriter(d);
		fontWriter = new FontWriter2(d);
	}

	internal void WriteListTables(CompatHelper d, BinaryWriter e)
	{
		writer = e;
		// Each offset is the stream position just before its section, so the three sections follow
		// one another without gaps.
		d.FileInfo.ListDefinitions.Offset = (int)writer.BaseStream.Position;
		d.FileInfo.ListDefinitions.Length = WriteListDefinitions();
		d.FileInfo.ListOverrides.Offset = (int)writer.BaseStream.Position;
		d.FileInfo.ListOverrides.Length = WriteListOverrides();
		d.FileInfo.ListNames.Offset = (int)writer.BaseStream.Position;
		d.FileInfo.ListNames.Length = WriteListNames();
	}

	private int WriteListDefinitions()
	{
		// With no definitions nothing is written, not even a count, and the recorded length is 0.
		if (lists.GetDefinitionCount() == 0)
		{
			return 0;
		}
		int num = (int)writer.BaseStream.Position;
		// The count is stored in 16 bits, so counts above 32767 wrap.
		writer.Write((short)lists.GetDefinitionCount());
		for (int i = 0; i < lists.GetDefinitionCount(); i++)
		{
			WriteListDefinition(lists.GetDefinition(i));
		}
		// The length is taken before the level records are written, so it covers only the count
		// and the fixed definition records.
		int result = (int)writer.BaseStream.Position - num;
		for (int j = 0; j < lists.GetDefinitionCount(); j++)
		{
			WriteListLevels(lists.GetDefinition(j));
		}
		return result;
	}

	private void WriteListDefinition(ListDefinition3 d)
	{
		writer.Write(d.GetListId());
		writer.Write(d.GetTemplateCode());
		ZenbeMex.Lists.ListLevelCollection levels = d.GetLevels();
		// Always writes nine style slots. Slots past the level list get 12287, and every slot
		// passes through MapLimitBackward.
		for (int i = 0; i < 9; i++)
		{
			int num = ((i < d.GetLevelList().Count) ? levels.GetLevel(i).GetStyleIndex() : 12287);
			writer.Write((short)DocumentHelpers.MapLimitBackward(num));
		}
		int num2 = 0;
		// SingleLevel sets bit 1, HybridMultiLevel sets 0x10, MultiLevel sets nothing, and
		// restarting numbering adds 2. A single-level list that restarts writes 3; any other kind
		// throws.
		switch (d.GetKind())
		{
		case ListTemplateKind.SingleLevel:
			num2 |= 1;
			break;
		case ListTemplateKind.HybridMultiLevel:
			num2 |= 0x10;
			break;
		case ListTemplateKind.MultiLevel:
			break;
		default:
			throw new System.InvalidOperationException(StringTable2.Lookup(-2076969351));
		}
		if (d.RestartsNumbering())
		{
			num2 |= 2;
		}
		writer.Write((ushort)num2);
	}

	private void WriteListLevels(ListDefinition3 d)
	{
		ZenbeMex.Lists.ListLevelCollection levels = d.GetLevels();
		for (int i = 0; i < levels.Count; i++)
		{
			WriteListLevel(levels[i]);
		}
	}

	private void WriteListLevel(ZenbeMex.Lists.ListLevel d)
	{
		writer.Write(d.StartAt);
		writer.Write((byte)d.NumberStyle);
		int num = 0;
		// Alignment is or-ed in unchanged below the flag bits 4 to 128. Alignment 1 with the legal
		// and tentative flags gives 1|4|128 = 133, and an alignment above 3 would overlap the
		// flags.
		num |= (byte)d.Alignment;
		num |= (d.IsLegal ? 4 : 0);
		num |= (d.HasRestart() ? 8 : 0);
		num |= (d.IsIndentSaved() ? 16 : 0);
		num |= (d.IsConverted() ? 32 : 0);
		num |= (d.HasSeparator() ? 64 : 0);
		num |= (d.IsTentative ? 128 : 0);
		writer.Write((byte)num);
		// Nine bytes holding the placeholder positions in the number format.
		byte[] value = GetNumberPositions(d.NumberFormat);
		writer.Write(value);
		writer.Write((byte)d.TrailingCharacter);
		writer.Write(d.GetLegacySpace());
		writer.Write(d.GetLegacyIndent());
		// Runs before the font is serialized so the written font carries the current tab state.
		SyncLevelAttributes(d);
		SizedByteBlock fontBytes = fontWriter.WriteFont(d.GetFont(), null, false);
		// Both sizes are single bytes written before the blocks, so a block longer than 255 bytes
		// gets a truncated size. The paragraph bytes are written before the font bytes even though
		// the font size comes first.
		writer.Write((byte)fontBytes.GetBytes().Length);
		DocumentInfo paragraphBytes = listWriter.WriteParagraphFormat(d.GetParagraphFormat(), null, d.GetParagraphFormat().GetOptions());
		writer.Write((byte)paragraphBytes.GetBytes().Length);
		// Stores the restart level plus one so that 0 means no restart; RestartAfterLevel 2 is
		// written as 3.
		int value2 = (d.HasRestart() ? (d.RestartAfterLevel + 1) : 0);
		writer.Write((short)value2);
		writer.Write(paragraphBytes.GetBytes());
		writer.Write(fontBytes.GetBytes());
		BinaryStringWriter.WriteStringWithLength(d.NumberFormat, int.MaxValue, writer, true, false);
	}

	private static void SyncLevelAttributes(ZenbeMex.Lists.ListLevel d)
	{
		FontProperties font = d.GetFont();
		// Changes the level's own font object: with a tab, attribute 480 gets the tab position and
		// 490 gets Active; without one, they get 0 and None.
		if (d.HasTab())
		{
			font.SetAttribute(480, d.GetTabPosition());
			font.SetAttribute(490, ItemState.Active);
		}
		else
		{
			font.SetAttribute(480, 0);
			font.SetAttribute(490, ItemState.None);
		}
	}

	private static byte[] GetNumberPositions(string d)
	{
		// Records the 1-based index of each placeholder character, up to nine, and leaves unused
		// slots at 0. Placeholders at indexes 0 and 2 give 1, 3, 0, 0 and so on.
		byte[] array = new byte[9];
		int num = 0;
		for (int i = 0; i < d.Length; i++)
		{
			if (ZenbeMex.Lists.ListLevel.IsLevelPlaceholder(d[i]))
			{
				array[num] = (byte)(i + 1);
				num++;
				if (num >= array.Length)
				{
					break;
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Writes a 4-byte list count even when it is zero, then one fixed record for each list, then
	/// each list's level overrides.
	/// </summary>
	private int WriteListOverrides()
	{
		int num = (int)writer.BaseStream.Position;
		writer.Write(lists.Count);
		for (int i = 0; i < lists.Count; i++)
		{
			WriteListOverride(lists[i]);
		}
		for (int j = 0; j < lists.Count; j++)
		{
			WriteOverrideLevels(lists[j]);
		}
		return (int)writer.BaseStream.Position - num;
	}

	private void WriteListOverride(ZenbeMex.Lists.List d)
	{
		writer.Write(d.GetListId());
		writer.Write(0);
		writer.Write(0);
		// The override count is stored in a single byte.
		writer.Write((byte)d.GetOverrides().GetCount());
		writer.Write((byte)0);
		writer.Write((short)0);
	}

	private void WriteOverrideLevels(ZenbeMex.Lists.List d)
	{
		// Every list's override block starts with an all-ones 32-bit marker.
		writer.Write(uint.MaxValue);
		foreach (LevelOverride item in d.GetOverrides())
		{
			WriteLevelOverride(item);
		}
	}

	private void WriteLevelOverride(LevelOverride d)
	{
		writer.Write(d.StartAt);
		int num = 0;
		// The level index fills the low bits, 16 marks a start value and 32 marks formatting;
		// level 3 with both gives 3|16|32 = 51.
		num |= d.GetLevel().GetLevelIndex();
		num |= (d.HasStartAt ? 16 : 0);
		num |= (d.HasFormatting ? 32 : 0);
		writer.Write((byte)num);
		writer.Write((short)d.Reserved);
		writer.Write((byte)d.ExtraFlags);
		// A full level record follows only when the override carries formatting.
		if (d.HasFormatting)
		{
			WriteListLevel(d.GetLevel());
		}
	}

	private int WriteListNames()
	{
		StringCollection stringCollection = new StringCollection();
		for (int i = 0; i < lists.GetDefinitionCount(); i++)
		{
			stringCollection.Add(lists.GetDefinition(i).GetName());
		}
		// Names are written in definition order, so each name's position matches its definition
		// index. The length returned is whatever WriteStrings reports.
		return StringTableIo.WriteStrings(writer, stringCollection);
	}
}
