/*
 * Finds document text marked with a style given by name, alias, separator-delimited parts or a
 * numeric identifier, for a style-reference field. Find either searches in the field's own
 * direction or tries backward first and then forward. The inherited ecch walks the paragraphs and
 * calls back GetNextParagraph, ShouldStop and IsSearchingForward, which all read the shared
 * isForward flag. GetNextParagraph stores each paragraph's result in foundRange, which Find
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class StyleRefSearcher : ResolveContext
{
	private readonly string styleName;

	private readonly StyleCollection styles;

	private readonly string simplifiedStyleName;

	private readonly string[] styleNameParts;

	private readonly string[] simplifiedStyleNameParts;

	private readonly int styleIdentifier;

	private bool isForward;

	private ParagraphRange foundRange;

	private readonly Dictionary<string, bool> ambiguityCache;

	private StyleRefSearcher(string name, StyleCollection styleCollection)
	{
		ambiguityCache = new Dictionary<string, bool>();
		styles = styleCollection;
		styleName = name;
		// Splits on the list separator and drops empty pieces: with ',' as the separator, "A,,B"
		// gives the parts A and B.
		simplifiedStyleName = pvf.dmky(name);
		char separatorChar = FormatHelper.ListSeparatorChar();
		string separator = separatorChar.ToString();
		styleNameParts = name.Split(new string[1] { separator }, StringSplitOptions.RemoveEmptyEntries);
		simplifiedStyleNameParts = new string[styleNameParts.Length];
		for (int i = 0; i < styleNameParts.Length; i++)
		{
			simplifiedStyleNameParts[i] = pvf.dmky(styleNameParts[i]);
		}
		// When this is int.MinValue, styles are matched by name; any other value is compared
		// directly with the style index read from the attributes.
		styleIdentifier = FormatHelper.ParseIntOrMin(name);
	}

	internal static ParagraphRange FindForStyleRef(FieldStyleRef field, string name)
	{
		StyleRefSearcher searcher = new StyleRefSearcher(name, field.ffdp().Styles);
		return searcher.Find(field);
	}

	private ParagraphRange Find(FieldStyleRef field)
	{
		// When ffdf() holds, SearchFromBottom sets the direction; otherwise a forward search runs
		// only if the backward one found nothing.
		if (field.ffdf())
		{
			SearchFromField(field);
		}
		else
		{
			SearchBothDirections(field);
		}
		return foundRange;
	}

	private void SearchFromField(FieldStyleRef field)
	{
		isForward = !field.SearchFromBottom;
		ecch(field);
	}

	protected override void SetBackward()
	{
		isForward = false;
	}

	protected override void SetForward()
	{
		isForward = true;
	}

	private void SearchBothDirections(Field field)
	{
		if (!SearchInDirection(field, false))
		{
			SearchInDirection(field, true);
		}
	}

	private bool SearchInDirection(Field field, bool forward)
	{
		isForward = forward;
		return ecch(field.Start.ParentParagraph, forward, false) != null;
	}

	internal override Paragraph GetNextParagraph(Paragraph paragraph)
	{
		if (paragraph == null)
		{
			return null;
		}
		// Each visited paragraph overwrites foundRange, so a later miss clears an earlier result;
		// a non-null paragraph is returned only on a match.
		foundRange = FindInParagraph(paragraph);
		if (foundRange == null)
		{
			return null;
		}
		return foundRange.GetParagraph();
	}

	private ParagraphRange FindInParagraph(Paragraph paragraph)
	{
		// Paragraphs with no Body ancestor never match.
		if (paragraph.GetAncestor(NodeType.Body) == null)
		{
			return null;
		}
		if (IsParagraphStyleMatch(paragraph))
		{
			return ParagraphRange.CreateForParagraph(paragraph, isForward);
		}
		int firstIndex = -1;
		int lastIndex = -1;
		// Backward, the paragraph break is checked before the scan; if it matches and the match
		// can extend, the scan, which starts at the last node, stops at the first node that does
		// not match.
		bool breakMatches = !isForward && IsParagraphBreakStyleMatch(paragraph);
		bool extendsMatch = breakMatches && CanExtendMatch(paragraph);
		NodeCollection nodes = GetSearchableNodes(paragraph);
		int count = nodes.Count;
		// Collects one contiguous block of matching nodes in scan order. For matches at indexes 1,
		// 2 and 4 of 5, a forward scan gives first 1 and last 2, while a backward scan gives first
		// 4 and last 4 because index 3 ends the block.
		for (int i = 0; i < count; i++)
		{
			int index = (isForward ? i : (count - 1 - i));
			IParagraphHost host = (IParagraphHost)nodes[index];
			if (IsRunStyleMatch(host))
			{
				lastIndex = index;
				if (firstIndex < 0)
				{
					firstIndex = index;
				}
			}
			else if (firstIndex >= 0 || extendsMatch)
			{
				break;
			}
		}
		if (isForward)
		{
			int maxIndex = Math.Max(firstIndex, lastIndex);
			// Forward, the break style counts only when nothing matched or when the block reaches
			// the last node.
			breakMatches = ((maxIndex < 0 || maxIndex == count - 1) && IsParagraphBreakStyleMatch(paragraph));
			extendsMatch = breakMatches && CanExtendMatch(paragraph);
		}
		return ParagraphRange.Create(paragraph, firstIndex, lastIndex, isForward, extendsMatch, breakMatches);
	}

	internal static NodeCollection GetSearchableNodes(Paragraph paragraph)
	{
		return paragraph.fcuu(new NodeType[4]
		{
			NodeType.Run,
			NodeType.Footnote,
			NodeType.FieldStart,
			NodeType.FieldEnd
		}, false);
	}

	private bool IsParagraphStyleMatch(Paragraph paragraph)
	{
		if (CanCheckParagraphStyle(paragraph))
		{
			return IsStyleMatch((BorderStyleTarget)paragraph.fhlu(), true);
		}
		return false;
	}

	/// <summary>
	/// Forward searches skip empty paragraphs when checking the paragraph style; backward searches
	/// check every paragraph.
	/// </summary>
	private bool CanCheckParagraphStyle(Paragraph paragraph)
	{
		if (isForward)
		{
			return !IsEmptyParagraph(paragraph);
		}
		return true;
	}

	private static bool IsEmptyParagraph(Paragraph paragraph)
	{
		if (paragraph.fhlr())
		{
			return paragraph.Runs.Count == 0;
		}
		return false;
	}

	private bool IsParagraphBreakStyleMatch(Paragraph paragraph)
	{
		return IsStyleMatch((BorderStyleTarget)paragraph.fhlv(), false);
	}

	private static bool CanExtendMatch(Paragraph paragraph)
	{
		// Outside a table cell the match always extends; inside a cell it extends only when fhgb()
		// is non-null.
		if (paragraph.ParentNode.NodeType != NodeType.Cell)
		{
			return true;
		}
		if (paragraph.fhgb() != null)
		{
			return true;
		}
		return false;
	}

	private bool IsRunStyleMatch(IParagraphHost host)
	{
		return IsStyleMatch((BorderStyleTarget)host.GetRuns(), false);
	}

	private bool IsStyleMatch(BorderStyleTarget attributes, bool isParagraphStyle)
	{
		// Paragraph attributes are read with key 1000 and fallback style 0, run attributes with
		// key 50 and fallback style 10.
		int key = (isParagraphStyle ? 1000 : 50);
		int styleIndex = (int)attributes.eeky(key);
		if (styleIdentifier != int.MinValue)
		{
			return styleIdentifier == styleIndex;
		}
		int fallbackIndex = (isParagraphStyle ? 0 : 10);
		Style style = styles.fixn(styleIndex, fallbackIndex);
		return MatchesStyle(style);
	}

	private bool MatchesStyle(Style style)
	{
		// Tries the full name, then fiuf(), then each alias; only after that must every part match
		// the name or an alias.
		if (MatchesName(style.Name))
		{
			return true;
		}
		if (MatchesName(style.fiuf()))
		{
			return true;
		}
		foreach (string alias in style.fiug())
		{
			if (MatchesName(alias))
			{
				return true;
			}
		}
		return MatchesAllParts(style);
	}

	private bool MatchesAllParts(Style style)
	{
		string[] aliases = style.fiug();
		string name = style.Name;
		for (int i = 0; i < styleNameParts.Length; i++)
		{
			string partName = styleNameParts[i];
			string simplifiedPartName = simplifiedStyleNameParts[i];
			// For example, the parts A and B match a style named A with alias B, but not a style
			// that matches only A.
			if (!MatchesEither(name, partName, simplifiedPartName) && !MatchesAny(aliases, partName, simplifiedPartName))
			{
				return false;
			}
		}
		return true;
	}

	private bool MatchesName(string name)
	{
		return MatchesEither(name, styleName, simplifiedStyleName);
	}

	private bool MatchesEither(string name, string fullName, string simplifiedName)
	{
		if (!MatchesNamePart(name, fullName))
		{
			return MatchesNamePart(name, simplifiedName);
		}
		return true;
	}

	private bool MatchesNamePart(string name, string candidate)
	{
		if (candidate == null)
		{
			return false;
		}
		// A candidate shared by more than one style must match exactly (ordinal); otherwise
		// StringHelper.dwlh decides.
		if (IsAmbiguous(candidate))
		{
			return name.Equals(candidate, StringComparison.Ordinal);
		}
		return StringHelper.dwlh(name, candidate);
	}

	private bool MatchesAny(string[] names, string fullName, string simplifiedName)
	{
		foreach (string name in names)
		{
			if (MatchesEither(name, fullName, simplifiedName))
			{
				return true;
			}
		}
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsSearchingForward()
	{
		return isForward;
	}

	internal override bool ShouldStop(Paragraph paragraph)
	{
		if (IsSearchingForward())
		{
			// Backward searches always return true; forward searches return true only for a null
			// paragraph.
			return paragraph == null;
		}
		return true;
	}

	private bool IsAmbiguous(string name)
	{
		// Caches the result per candidate, so each name scans the style collection at most once
		// per searcher.
		if (ambiguityCache.TryGetValue(name, out var value))
		{
			return value;
		}
		bool ambiguous = HasMultipleMatches(name);
		ambiguityCache[name] = ambiguous;
		return ambiguous;
	}

	private bool HasMultipleMatches(string name)
	{
		int matches = 0;
		foreach (Style style in styles)
		{
			if (StyleHasName(style, name))
			{
				matches++;
			}
			if (matches > 1)
			{
				return true;
			}
		}
		return false;
	}

	private static bool StyleHasName(Style style, string name)
	{
		if (StringHelper.dwli(name, style.Name))
		{
			return true;
		}
		string[] aliases = style.fiug();
		foreach (string alias in aliases)
		{
			if (StringHelper.dwli(name, alias))
			{
				return true;
			}
		}
		return false;
	}
}
