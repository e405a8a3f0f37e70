/*
 * Gathers footnote bodies as lists of paragraph writers and writes them all out at the end.
 * BeginFootnote opens a note by appending a fresh list, which AddItem then fills. WriteNotes emits
 * each note in order as a paragraph break, a label numbered from 1, and that note's paragraphs.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Notes;

internal sealed class FootnoteCollector
{
	private Footnote footnote;
	private List<MarkdownParagraphWriter> currentItems;
	private readonly List<List<MarkdownParagraphWriter>> notes = new List<List<MarkdownParagraphWriter>>();
	public FootnoteCollector()
	{
	}
	internal void BeginFootnote(Footnote footnote)
	{
		this.currentItems = new List<MarkdownParagraphWriter>(1);
		this.notes.Add(this.currentItems);
		SetFootnote(footnote);
	}
	/// <summary>
	/// Clears only the current footnote; the item list of the last opened note stays current for
	/// AddItem.
	/// </summary>
	internal void BeginEmptyFootnote()
	{
		this.SetFootnote(null);
	}
	/// <summary>
	/// Needs an earlier BeginFootnote, since until then the current list is null.
	/// </summary>
	internal void AddItem(MarkdownParagraphWriter item)
	{
		this.currentItems.Add(item);
	}
	internal void WriteNotes(ExportContext2 context)
	{
		for (int i = 0; i < notes.Count; i++)
		{
			context.GetOutput().Append(context.GetControlChars().ParagraphBreak);
			context.GetOutput().Append(string.Format(StringTable2.Lookup(-2076248345), FormatNoteLabel(i + 1)));
			List<MarkdownParagraphWriter> items = this.notes[i];
			for (int j = 0; j < items.Count; j++)
			{
				items[j].WriteParagraph();
				// Breaks go between a note's paragraphs only, never after its last one.
				if (j < items.Count - 1)
				{
					context.GetOutput().Append(context.GetControlChars().ParagraphBreak);
				}
			}
		}
	}
	private static string FormatNoteLabel(int footnoteIndex)
	{
		return string.Format(StringTable2.Lookup(-2076746066), StringTable2.Lookup(-2076248805), footnoteIndex, StringTable2.Lookup(-2076913842));
	}
	internal Footnote GetFootnote()
	{
		return this.footnote;
	}
	private void SetFootnote(Footnote footnote)
	{
		this.footnote = footnote;
	}
	internal bool HasFootnote()
	{
		return this.GetFootnote() != null;
	}
	/// <summary>
	/// Uses the count of opened notes. Right after the first BeginFootnote this gives label 1, the
	/// same number WriteNotes prints for that note.
	/// </summary>
	internal string GetNextNoteLabel()
	{
		return FormatNoteLabel(this.notes.Count);
	}
}
