/*
 * Reads the footnote and then the endnote part through the ReaderContext at construction, turning
 * each note element into a Footnote or a FootnoteSeparator. LoadNotes picks the part, element name
 * and dictionary for the type, reads each note's attributes, and passes the new item with the
 * context to BlockWriterFactory.azpy().cear. Notes are grouped by numeric id, and separators go to
 * akhs().FootnoteSeparators.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Notes;

internal sealed class FootnoteLoader
{
	/// <summary>
	/// Constructs a mapper for notes.
	/// </summary>
	internal FootnoteLoader(ReaderContext context)
	{
		// Set before both LoadNotes calls, which read it.
		this.context = context;

		this.LoadNotes(FootnoteType.Footnote);
		this.LoadNotes(FootnoteType.Endnote);
	}

	private void LoadNotes(FootnoteType noteType)
	{
		string partName;
		string elementName;
		Dictionary<int, List<Footnote>> notesById;
		bool isEndnote;

		switch (noteType)
		{
			case FootnoteType.Footnote:
				partName = this.context.akhl().aigp();
				elementName = StringTable2.Lookup(-2076404528);
				notesById = this.footnotes;
				isEndnote = false;
				break;
			case FootnoteType.Endnote:
				partName = this.context.akhl().aigq();
				elementName = StringTable2.Lookup(-2076404543);
				notesById = this.endnotes;
				isEndnote = true;
				break;
			// Only Footnote and Endnote are handled; any other value throws.
			default:
				throw new InvalidOperationException(
					StringTable2.Lookup(-2076993562));
		}

		ReaderBase2 notes = this.context.akib(partName);
		// A missing part is skipped, and akic() is then not called for it.
		if (notes == null)
			return;

		notes.MoveToElement();
		string name = notes.GetLocalName();
		// Elements other than the note element are skipped whole with SkipToEnd.
		while (notes.bcub(name))
		{
			if (notes.GetLocalName() == elementName)
			{
				bool needNewNote = true;
				FootnoteSeparatorType separatorType = FootnoteSeparatorType.FootnoteSeparator;
				string sNoteId = null;
				// The type attribute sets the separator kind and keeps the element a note only
				// when its value equals one lookup string; with no type attribute it stays a note,
				// and unknown attributes raise a warning without stopping the loop.
				while (notes.HasAttributes())
				{
					string prop = notes.GetLocalName();
					if (prop == StringTable2.Lookup(-2076907344))
					{
						separatorType = EnumStringConverter.ParseFootnoteSeparatorType(notes.GetValue(), isEndnote);
						needNewNote = notes.GetValue() == StringTable2.Lookup(-2076939930);
					}
					else if (prop == StringTable2.Lookup(-2076903949))
						sNoteId = notes.GetValue();
					else
						notes.EmitWarning(WarningType.UnexpectedContent, WarningSource.Docx,
							string.Format(StringTable2.Lookup(-2076794710), notes.GetLocalName()));
				}

				// Elements without a valid id are dropped, notes and separators alike.
				if (StringHelper.IsValid(sNoteId))
				{
					if (needNewNote)
					{
						Footnote noteItem = new Footnote(this.context.akhs(), noteType);
						BlockWriterFactory.azpy().cear(this.context, noteItem);
						int noteId = NumberFormatter3.dxgs(sNoteId);

						/// Duplicated note ids are possible, we should handle them
						if (notesById.ContainsKey(noteId))
							notesById[noteId].Add(noteItem);
						else
						{
							List<Footnote> footnoteList = new List<Footnote> {noteItem};
							notesById[noteId] = footnoteList;
						}
					}
					else
					{
						FootnoteSeparator separator = new FootnoteSeparator(this.context.akhs(), separatorType);
						BlockWriterFactory.azpy().cear(this.context, separator);
						this.context.akhs().FootnoteSeparators.fhcs(separator);
					}
				}
			}
			else
				notes.SkipToEnd();
		}

		// Runs once per part that was read, after its last element.
		this.context.akic();
	}

	[ZenbeMex.XAttr.LinkAttribute]
	private readonly ReaderContext context;
	private readonly Dictionary<int, List<Footnote>> endnotes = new Dictionary<int, List<Footnote>>();
	private readonly Dictionary<int, List<Footnote>> footnotes = new Dictionary<int, List<Footnote>>();
}
