/*
 * Keeps the working state for one Shape: a list of ParagraphSpan entries, a list of
 * IParagraphFormat items for each Paragraph, and a pending flag. Callers fill the entries list
 * through GetEntries. FindById and GetLastParagraph read that list, and AddItem groups items under
 * their host paragraph.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeContext3
{
	private Shape shape;
	private readonly List<ParagraphSpan> entries;
	private readonly Dictionary<Paragraph, List<IParagraphFormat>> paragraphItems;
	private bool pending;

	internal ShapeContext3(Shape shape)
	{
		SetShape(shape);
		entries = new List<ParagraphSpan>();
		paragraphItems = new Dictionary<Paragraph, List<IParagraphFormat>>();
	}

	internal ParagraphSpan FindById(int id)
	{
		// A linear scan that returns the first span whose dtos() equals id, or null when none
		// does.
		foreach (var span in GetEntries())
			if (span.dtos() == id)
				return span;

		return null;
	}

	internal void AddItem(IParagraphFormat item, Paragraph host)
	{
		List<IParagraphFormat> items;
		// A paragraph's list is created with its first item, so paragraphs that have no items have
		// no key.
		if (!GetParagraphItems().TryGetValue(host, out items))
		{
			items = new List<IParagraphFormat>();
			GetParagraphItems().Add(host, items);
		}

		items.Add(item);
	}

	internal Shape GetShape()
	{ return shape; }

	internal void SetShape(Shape value)
	{ shape = value; }

	internal List<ParagraphSpan> GetEntries()
	{ return entries; }

	internal Dictionary<Paragraph, List<IParagraphFormat>> GetParagraphItems()
	{ return paragraphItems; }

	internal bool IsPending()
	{ return pending; }

	internal void SetPending(bool value)
	{ pending = value; }

	/// <summary>
	/// Reads the last entry, so the list must not be empty, or the List indexer throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	internal Paragraph GetLastParagraph()
	{ return GetEntries()[GetEntries().Count - 1].dtou(); }

	internal bool IsInTable()
	{ return GetShape().fcoe().NodeType == NodeType.Table; }
}
