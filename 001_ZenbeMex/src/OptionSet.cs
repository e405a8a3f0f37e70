/*
 * Stores linked entries in three lists, one for each alignment scope, together with child
 * paragraph nodes, layout bounds, three font names and a cached property reader. FindEntry picks
 * an entry for a paragraph node. In word scope it matches the node's acvy value against entry
 * titles. In the other scopes it finds that title's position in the word list and returns the
 * entry at the same position in the requested scope's list, so the lists act as parallel lists
 * keyed by word-entry order.
 */
using System.Collections.Generic;
using System;

internal sealed class OptionSet : FieldBase2
{
	public OptionSet(StyleIndex d) : base(d)
	{

	}

	/// <summary>
	/// The entry's Reference() chooses the list; a kind outside the three scopes makes GetEntries
	/// throw ArgumentException.
	/// </summary>
	internal void AddEntry(LinkedObject d)
	{
		this.GetEntries(d.Reference()).Add(d);
	}

	internal LinkedObject FindEntry(ParagraphNode d, AlignmentKind2 e, bool x)
	{
		// In word scope a valid value needs an exact title match, and the result is null if none
		// matches. An invalid value falls back to the first entry.
		if (e == AlignmentKind2.ByWord)
		{
			if (!StringHelper.IsValid(d.acvy()))
			{
				return this.GetEntryAt(e, 0, x);
			}

			return this.FindEntryByTitle(e, d.acvy());
		}
		if (!StringHelper.IsValid(d.acvy()))
		{
			return this.GetEntryAt(e, 0, x);
		}
		// A title with no word-scope match falls back to position 0. For example, a title found at
		// word index 2 returns the paragraph entry at index 2. If only two paragraph entries
		// exist, x = true returns entry 0 and x = false returns null.
		int num = this.IndexOfTitle(AlignmentKind2.ByWord, d.acvy());
		if (num < 0)
		{
			num = 0;
		}
		return this.GetEntryAt(e, num, x);
	}

	/// <summary>
	/// An empty list yields null whatever the flag. When x is set, an out-of-range index wraps to 0
	/// rather than returning null. Callers only pass non-negative indices.
	/// </summary>
	private LinkedObject GetEntryAt(AlignmentKind2 d, int e, bool x)
	{
		IList<LinkedObject> list = this.GetEntries(d);
		if (list.Count == 0)
		{
			return null;
		}
		if (e >= list.Count && x)
		{
			e = 0;
		}
		if (e < list.Count)
		{
			return list[e];
		}
		return null;
	}

	private LinkedObject FindEntryByTitle(AlignmentKind2 d, string e)
	{
		foreach (LinkedObject entry in this.GetEntries(d))
		{
			if (entry.Title() == e)
			{
				return entry;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the position of the first entry whose title equals e, or -1 when none matches.
	/// </summary>
	private int IndexOfTitle(AlignmentKind2 d, string e)
	{
		IList<LinkedObject> list = this.GetEntries(d);
		using (IEnumerator<LinkedObject> enumerator = list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				LinkedObject entry = enumerator.Current;
				if (entry.Title() == e)
				{
					return list.IndexOf(entry);
				}
			}
		}
		return -1;
	}

	internal void AddChild(ParagraphNode d)
	{
		this.children.Add(d);
	}

	private IList<LinkedObject> GetEntries(AlignmentKind2 d)
	{
        IList<LinkedObject> result;
		switch (d)
		{
		case AlignmentKind2.ByCharacter:
			result = this.characterEntries;
			break;
		case AlignmentKind2.ByWord:
			result = this.wordEntries;
			break;
		case AlignmentKind2.ByParagraph:
			result = this.paragraphEntries;
			break;
		default:
			// Any value other than the three scopes is rejected here, and this guards both adding
			// and lookup.
			throw new ArgumentException("Unknown scope");
		}
		return result;
	}

	public IList<ParagraphNode> GetChildren()
	{
		return this.children;
	}

	public double GetLeft()
	{
		return this.left;
	}

	public void SetLeft(double d)
	{
		this.left = d;
	}

	public double GetTop()
	{
		return this.top;
	}

	public void SetTop(double d)
	{
		this.top = d;
	}

	public double GetWidth()
	{
		return this.width;
	}

	public void SetWidth(double d)
	{
		this.width = d;
	}

	public double GetHeight()
	{
		return this.height;
	}

	public void SetHeight(double d)
	{
		this.height = d;
	}

	public string GetAsciiFontName()
	{
		return this.asciiFontName;
	}

	public void SetAsciiFontName(string d)
	{
		this.asciiFontName = d;
	}

	public string GetEastAsiaFontName()
	{
		return this.eastAsiaFontName;
	}

	public void SetEastAsiaFontName(string d)
	{
		this.eastAsiaFontName = d;
	}

	public string GetComplexFontName()
	{
		return this.complexFontName;
	}

	public void SetComplexFontName(string d)
	{
		this.complexFontName = d;
	}

	public LinkTarget2 GetAsciiFont()
	{
		return TypeResolver2.bfvb(this.GetAsciiFontName(), "DefaultFontName");
	}

	public LinkTarget2 GetEastAsiaFont()
	{
		return TypeResolver2.bfvb(this.GetEastAsiaFontName(), "DefaultFontName");
	}

	public LinkTarget2 GetComplexFont()
	{
		return TypeResolver2.bfvb(this.GetComplexFontName(), "DefaultFontName");
	}

	/// <summary>
	/// Created on the first call and then cached, so later changes to what exfe() returns do not
	/// rebuild it.
	/// </summary>
	public DrawingPropertyReader GetLookup()
	{
		if (this.lookup == null)
		{
			this.lookup = new DrawingPropertyReader(this.exfe().eclc());
		}
		return this.lookup;
	}

	private readonly IList<ParagraphNode> children = new List<ParagraphNode>();

	private readonly IList<LinkedObject> characterEntries = new List<LinkedObject>();

	private readonly IList<LinkedObject> wordEntries = new List<LinkedObject>();

	private readonly IList<LinkedObject> paragraphEntries = new List<LinkedObject>();

	/// <summary>
	/// NaN marks a bound that has not been set yet.
	/// </summary>
	private double left = double.NaN;

	private double top = double.NaN;

	private double width = double.NaN;

	private double height = double.NaN;

	private string asciiFontName;

	private string eastAsiaFontName;

	private string complexFontName;

	private DrawingPropertyReader lookup;
}
