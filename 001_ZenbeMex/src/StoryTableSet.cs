/*
 * Holds the paragraph, list and section tables of either the main story or the header story. The
 * reading constructor loads each table from the block the Fib names for that story. WriteTables
 * writes the three tables back to back and stores their new blocks in the matching Fib fields. The
 * Find methods look entries up by position, identifier or file offset.
 */
using System;
using System.IO;

internal sealed class StoryTableSet
{
	private readonly StoryKind storyKind;

	private readonly BinaryRecordFactory paragraphTable;

	private readonly XslRecordFactory listTable;

	private readonly SectionTable sectionTable;

	internal StoryTableSet(StoryKind mainType)
	{
		switch (mainType)
		{
		case StoryKind.Main:
		case StoryKind.Header:
			storyKind = mainType;
			paragraphTable = new BinaryRecordFactory();
			listTable = new XslRecordFactory();
			sectionTable = new SectionTable();
			break;
		// Any story kind other than Main or Header throws, so the later Main-or-else tests only
		// ever see Header in their else branch.
		default:
			throw new ArgumentException(StringTable.GetString(1247575226));
		}
	}

	internal StoryTableSet(StoryKind mainType, DocumentContext6 stshif, BinaryReader reader)
		: this(mainType)
	{
		bool flag = storyKind == StoryKind.Main;
		FileBlock paragraphBlock = (flag ? stshif.Fib.MainParagraphTable : stshif.Fib.HeaderParagraphTable);
		paragraphTable.Read(reader, paragraphBlock);
		FileBlock listBlock = (flag ? stshif.Fib.MainListTable : stshif.Fib.HeaderListTable);
		listTable.Read(reader, listBlock);
		FileBlock sectionBlock = (flag ? stshif.Fib.MainSectionTable : stshif.Fib.HeaderSectionTable);
		sectionTable.Read(reader, sectionBlock);
	}

	internal BinaryRecordFactory GetParagraphTable()
	{
		return paragraphTable;
	}

	internal XslRecordFactory GetListTable()
	{
		return listTable;
	}

	internal SectionTable GetSectionTable()
	{
		return sectionTable;
	}

	internal void WriteTables(DocumentContext6 stshif, BinaryWriter writer)
	{
		int position = (int)writer.BaseStream.Position;
		int length = paragraphTable.Write(writer);
		FileBlock value = new FileBlock(position, length);
		// Each start is read from the stream rather than summed, so the blocks follow what was
		// actually written. Example: a start of 100 and a paragraph table length of 40 give block
		// (100, 40). The list table then starts at Position, which is 140 if 40 bytes went out.
		int position2 = (int)writer.BaseStream.Position;
		length = listTable.Write(writer);
		FileBlock value2 = new FileBlock(position2, length);
		int position3 = (int)writer.BaseStream.Position;
		length = sectionTable.Write(writer);
		FileBlock value3 = new FileBlock(position3, length);
		if (storyKind == StoryKind.Main)
		{
			stshif.Fib.MainParagraphTable = value;
			stshif.Fib.MainListTable = value2;
			stshif.Fib.MainSectionTable = value3;
		}
		else
		{
			stshif.Fib.HeaderParagraphTable = value;
			stshif.Fib.HeaderListTable = value2;
			stshif.Fib.HeaderSectionTable = value3;
		}
	}

	internal BinaryRecord3 FindParagraphByPosition(int position)
	{
		int num = paragraphTable.IndexOf(position);
		if (num < 0)
		{
			return null;
		}
		return paragraphTable[num];
	}

	internal BinaryRecord3 FindParagraphByIdentifier(int identifier)
	{
		for (int i = 0; i < paragraphTable.Count(); i++)
		{
			BinaryRecord3 record = paragraphTable[i];
			if (record.Identifier == identifier)
			{
				return record;
			}
		}
		// Unlike FindParagraphByPosition, which returns null, this method throws when the
		// identifier is missing.
		throw new InvalidOperationException(StringTable.GetString(1247575209));
	}

	internal FileRange FindListEntry(int fc)
	{
		for (int i = 0; i < listTable.Count(); i++)
		{
			ListEntry entry = listTable[i];
			if (entry.FileOffset == fc)
			{
				return new FileRange(listTable.GetPosition(i), listTable.GetPosition(i + 1), entry);
			}
		}
		return null;
	}
}
