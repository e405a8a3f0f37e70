/*
 * Holds the reference list and the text-position list for one note kind. One constructor starts
 * with both lists empty. The other fills them from a reader, using the header entries that belong
 * to that kind. WriteHeaderEntries writes the two lists in order and records where each starts and
 * how long it is in the same header fields. GetNoteRange links a reference's index to consecutive
 * text positions.
 */
using System;
using System.IO;
using ZenbeMex.Notes;

internal sealed class FootnoteStore
{
	private readonly FootnoteType noteType;

	private readonly ReferenceList references;

	private readonly PositionList positions;

	internal FootnoteStore(FootnoteType noteType)
	{
		this.noteType = noteType;
		references = new ReferenceList();
		positions = new PositionList();
	}

	internal FootnoteStore(FootnoteType noteType, DocumentContext7 context, BinaryReader reader)
		: this(noteType)
	{
		bool isFootnote = noteType == FootnoteType.Footnote;
		// The note kind picks which pair of header entries is read. Any kind other than Footnote
		// uses the endnote entries.
		references.Read(reader, (isFootnote ? context.Header.FootnoteReferences : context.Header.EndnoteReferences));
		positions.Read(reader, (isFootnote ? context.Header.FootnoteText : context.Header.EndnoteText));
	}

	internal void WriteHeaderEntries(DocumentContext7 context, BinaryWriter writer)
	{
		// The writer's position is taken just before each list is written. The reference entry
		// therefore starts where the references begin, and the text entry starts wherever the
		// writer stands after them.
		int position = (int)writer.BaseStream.Position;
		int length = references.Write(writer);
		ItemCounter referenceEntry = new ItemCounter(position, length);
		position = (int)writer.BaseStream.Position;
		length = positions.Write(writer);
		ItemCounter textEntry = new ItemCounter(position, length);
		switch (noteType)
		{
		case FootnoteType.Footnote:
			context.Header.FootnoteReferences = referenceEntry;
			context.Header.FootnoteText = textEntry;
			break;
		case FootnoteType.Endnote:
			context.Header.EndnoteReferences = referenceEntry;
			context.Header.EndnoteText = textEntry;
			break;
		// Writing, unlike the reading constructor, rejects every kind except Footnote and Endnote.
		default:
			throw new InvalidOperationException(StringTable.GetString(1246931401));
		}
	}

	internal NoteRange GetNoteRange(int position)
	{
		// Returns null when the position is not among the references. Otherwise the note text runs
		// between two consecutive position entries: index 2 spans GetPosition(2) to
		// GetPosition(3).
		int index = references.IndexOf(position);
		if (index < 0)
		{
			return null;
		}
		return new NoteRange(positions.GetPosition(index), positions.GetPosition(index + 1), references[index].IsEnabled);
	}

	internal void SetReferenceFlag(int position, bool enabled)
	{
		FlagRecord record = new FlagRecord();
		record.IsEnabled = enabled;
		references.Set(position, record);
	}

	internal void ClearNoteText(int position)
	{
		positions.Set(position, null);
	}

	internal void RemoveTextPosition(int position)
	{
		positions.RemoveAt(position);
	}

	internal static StoryKind ToNoteKind(FootnoteType noteType)
	{
		// Every kind other than Footnote maps to the endnote story.
		if (noteType != FootnoteType.Footnote)
		{
			return StoryKind.Endnote;
		}
		return StoryKind.Footnote;
	}

	internal FootnoteType GetNoteType()
	{
		return noteType;
	}

	internal ReferenceList GetReferenceList()
	{
		return references;
	}

	internal PositionList GetPositionList()
	{
		return positions;
	}
}
