/*
 * Supports updating fields that point at a bookmark. GetUpdateStage decides whether the update
 * runs in the main loop or in a deferred pass. CopyBookmarkContent and ProcessResultBookmark work
 * on the range from the field separator to the result end: the field end, or an enclosing
 * top-level math object. The number getters all pick a list label through FindLabel, format it and
 * strip one trailing period; AppendPosition then prefixes a U+200E mark and may append
 * locale-dependent position text. While content is copied, PageBreakReplacer swaps certain special
 * characters inside nested field results for runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Math;
using ZenbeMex.Lists;
using ZenbeMex.Layout;

internal static class FieldRefUpdater
{
	/// <summary>
	/// Returns MainLoop unless the name passes MN.B, the bookmark resolves through vUk.P, and vUk.E
	/// rejects its start. After that, deferred callers always get DeferredUpdateRef. Otherwise the
	/// bookmark's nodes from K() decide. For example, a bookmark that holds another field's start
	/// but not this field's start gives DeferredUpdateRef, and a bookmark with no field starts
	/// gives MainLoop.
	/// </summary>
	internal static JUW GetUpdateStage(Field field, string bookmarkName, bool isDeferred)
	{
		if (MN.B(bookmarkName))
		{
			return JUW.MainLoop;
		}
		Bookmark bookmark = vUk.P(field, bookmarkName);
		if (bookmark == null)
		{
			return JUW.MainLoop;
		}
		if (vUk.E(bookmark.BookmarkStart))
		{
			return JUW.MainLoop;
		}
		if (isDeferred)
		{
			return JUW.DeferredUpdateRef;
		}
		// flag notes whether any field start lies inside the bookmark. Reaching this field's own
		// start returns MainLoop at once, even if other field starts came before it.
		bool flag = false;
		foreach (Node item in bookmark.K())
		{
			if (item == field.Start)
			{
				return JUW.MainLoop;
			}
			if (item.NodeType == NodeType.FieldStart)
			{
				flag = true;
			}
		}
		if (!flag)
		{
			return JUW.MainLoop;
		}
		return JUW.DeferredUpdateRef;
	}

	/// <summary>
	/// Runs pUy over the result range, which excludes the separator and the result end, and is
	/// tagged with the bookmark name. Calling g() before n() is the order used here, and n()
	/// becomes the out result. The story is invalidated only when the caller asks, and the bookmark
	/// start's paragraph is returned.
	/// </summary>
	internal static Paragraph ProcessResultBookmark(Field field, Bookmark bookmark, bool invalidateStory, out bool result)
	{
		PUy pUy = new PUy(new RUF(field.Separator, includeSeparator: false, GetResultEnd(field), includeLast: false), bookmark.Name);
		pUy.g();
		result = pUy.n();
		InvalidateStory(field, invalidateStory);
		Paragraph paragraph = GetParagraph(bookmark.BookmarkStart, true);
		if (paragraph != null)
		{
			return paragraph;
		}
		return null;
	}

	/// <summary>
	/// Uses the enclosing top-level math when GetEnclosingMath finds one; otherwise it uses the
	/// field end. This keeps the result range from ending partway into a math object.
	/// </summary>
	private static Node GetResultEnd(Field field)
	{
		Node node = GetEnclosingMath(field);
		if (node == null)
		{
			node = field.End;
		}
		return node;
	}

	/// <summary>
	/// Example: the end is inside top math M and the separator is outside any math, so M is
	/// returned. Both are inside M, so null is returned and the caller falls back to field.End. The
	/// separator is in a different top math, so M is still returned.
	/// </summary>
	private static OfficeMath GetEnclosingMath(Field field)
	{
		OfficeMath officeMath = GetTopMath(field.End);
		if (officeMath == null)
		{
			return null;
		}
		OfficeMath officeMath2 = GetTopMath(field.Separator);
		if (officeMath2 == null || officeMath2 != officeMath)
		{
			return officeMath;
		}
		return null;
	}

	/// <summary>
	/// Takes the nearest OfficeMath ancestor and climbs to the top through b(); a node outside any
	/// math gives null.
	/// </summary>
	private static OfficeMath GetTopMath(Node node)
	{
		OfficeMath officeMath = (OfficeMath)node.GetAncestor(NodeType.OfficeMath);
		if (officeMath == null)
		{
			return null;
		}
		return officeMath.b();
	}

	/// <summary>
	/// Returns wUW with a message when validation fails; otherwise it returns HUW. All validation
	/// runs before any change, so an error result leaves the document untouched. With
	/// removeBookmark set, only the bookmark is removed and nothing is copied.
	/// </summary>
	internal static fUW CopyBookmarkContent(Field field, Bookmark bookmark, RUF range, Paragraph paragraph, bool removeBookmark, bool includeFootnotes)
	{
		if (includeFootnotes)
		{
			// includeFootnotes can only be narrowed here: it stays true only when the story of
			// field.End.x() is main text.
			includeFootnotes = field.End.x().StoryType == StoryType.MainText;
		}
		string text = FindInsertionError(field, range, includeFootnotes);
		if (text != null)
		{
			return new wUW(field, text);
		}
		bool flag = ContainsFieldRequiringUpdate(range);
		// The story is invalidated only when the copied range holds a field whose type passes
		// tUW.d.
		InvalidateStory(field, flag);
		// When the bookmark starts directly in a row or table, the range is rebuilt to start at
		// the first child of its first paragraph, including that node. The original end node and
		// its F() flag are kept.
		Node node = GetTableStartNode(bookmark, range);
		if (node != null)
		{
			range = new RUF(node, includeSeparator: true, range.s().O(), range.F());
		}
		// Both visitors are collected in vX and handed to aUF.s. PageBreakReplacer is bounded by
		// this field's separator and end, so its fallback pairing refers to the field being
		// updated.
		VX vX = new VX();
		vX.v(new wUh(field));
		vX.v(new PageBreakReplacer(field.Separator, field.End));
		if (!removeBookmark)
		{
			aUF.s(range, GetResultEnd(field), new MX(new mUW(includeFootnotes), new JUy()), vX, onlyStructure: true, HUF.UpdateRefDefault);
			// When the target paragraph is not the bookmark end's paragraph, aUF.M is called with
			// the field start's paragraph and paragraph.l().
			if (paragraph != GetParagraph(bookmark.BookmarkEnd, false))
			{
				aUF.M(field.Start.ParentParagraph, paragraph.l());
			}
		}
		else
		{
			bookmark.Remove();
		}
		return new HUW(field);
	}

	/// <summary>
	/// A node whose r() equals xUF.f uses its b() result directly as the paragraph. Any other node
	/// goes to hUF.w when it is a start and to hUF.z when it is an end.
	/// </summary>
	private static Paragraph GetParagraph(Node node, bool isStart)
	{
		if (node.r() == xUF.f)
		{
			return (Paragraph)node.b();
		}
		if (!isStart)
		{
			return hUF.z(node);
		}
		return hUF.w(node);
	}

	/// <summary>
	/// Walks the range with t9 and returns the first error message, or null. Meeting the field's
	/// own start means the field would copy itself. Meeting a Section is an error only when
	/// field.Start.D(NodeType.Table) is non-null.
	/// </summary>
	private static string FindInsertionError(Field field, RUF range, bool includeFootnotes)
	{
		bool flag = field.Start.D(NodeType.Table) != null;
		using (t9 t9 = new t9(range))
		{
			bool flag2 = true;
			while (t9.u(flag2))
			{
				Node node = t9.s();
				if (node == field.Start)
				{
					return "REF loop";
				}
				if (flag && node.NodeType == NodeType.Section)
				{
					return "Cannot be placed in the headers and footers";
				}
				// The value feeds the next u() call: it turns false right after an ow node when
				// footnotes are excluded, and otherwise it stays true.
				flag2 = includeFootnotes || !(node is ow);
			}
		}
		return null;
	}

	/// <summary>
	/// Linear scan that stops at the first FieldStart whose FieldType passes tUW.d; an empty range
	/// gives false.
	/// </summary>
	private static bool ContainsFieldRequiringUpdate(RUF range)
	{
		foreach (Node item in range)
		{
			if (item.NodeType == NodeType.FieldStart && tUW.d(((FieldStart)item).FieldType))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null unless the bookmark start's parent is a Row or Table. It also returns null when
	/// the range holds no paragraph.
	/// </summary>
	private static Node GetTableStartNode(Bookmark bookmark, RUF range)
	{
		CompositeNode parentNode = bookmark.BookmarkStart.ParentNode;
		if (parentNode.NodeType != NodeType.Row && parentNode.NodeType != NodeType.Table)
		{
			return null;
		}
		foreach (Node item in range)
		{
			if (item.NodeType == NodeType.Paragraph)
			{
				return ((CompositeNode)item).FirstChild;
			}
		}
		return null;
	}

	/// <summary>
	/// Position text is suppressed when field.f() is true or when the field start sits inside a
	/// footnote.
	/// </summary>
	internal static bool IsRelativePositionSupported(Field field)
	{
		if (field.f())
		{
			return false;
		}
		return field.Start.GetAncestor(NodeType.Footnote) == null;
	}

	internal static string GetRelativePosition(Field field, Bookmark bookmark)
	{
		return GetRelativePosition(field, bookmark.BookmarkStart);
	}

	/// <summary>
	/// Returns an empty string when position text is unsupported. Otherwise the text is chosen by
	/// the field's LocaleId and by the flag node.S(start) yields for this field's start.
	/// </summary>
	internal static string GetRelativePosition(Field field, Node node)
	{
		if (!IsRelativePositionSupported(field))
		{
			return string.Empty;
		}
		FieldStart start = field.Start;
		return RelativePositionText.Get(field.LocaleId, node.S(start));
	}

	internal static string GetRelativePositionText(Field field, bool isAbove)
	{
		if (!IsRelativePositionSupported(field))
		{
			return string.Empty;
		}
		return RelativePositionText.Get(field.LocaleId, isAbove);
	}

	/// <summary>
	/// When requested, queues an xUc built from field.o() through f3 on field.B3().
	/// </summary>
	private static void InvalidateStory(Field field, bool invalidate)
	{
		if (invalidate)
		{
			field.B3().f3(new xUc(field.o()));
		}
	}

	/// <summary>
	/// Each public getter pairs one Build* routine with AppendPosition. GetListLabelNumber passes a
	/// null bookmark, so its position is measured from the paragraph.
	/// </summary>
	internal static string GetParagraphNumber(Field field, Bookmark bookmark, Paragraph paragraph, bool separatorsOnly, bool addPosition)
	{
		string text = BuildParagraphNumber(bookmark, paragraph, separatorsOnly);
		return AppendPosition(field, bookmark, paragraph, addPosition, text);
	}

	internal static string GetListLabelNumber(Field field, Paragraph paragraph, bool addPosition)
	{
		string text = BuildListLabelNumber(paragraph);
		return AppendPosition(field, null, paragraph, addPosition, text);
	}

	internal static string GetFullContextNumber(Field field, Bookmark bookmark, Paragraph paragraph, Paragraph fieldParagraph, bool separatorsOnly, string separator, bool addPosition)
	{
		string text = BuildFullContextNumber(field, bookmark, paragraph, fieldParagraph, separatorsOnly, separator);
		return AppendPosition(field, bookmark, paragraph, addPosition, text);
	}

	internal static string GetNoContextNumber(Field field, Bookmark bookmark, Paragraph paragraph, bool separatorsOnly, string separator, bool addPosition)
	{
		string text = BuildNoContextNumber(bookmark, paragraph, separatorsOnly, separator);
		return AppendPosition(field, bookmark, paragraph, addPosition, text);
	}

	private static string BuildParagraphNumber(Bookmark bookmark, Paragraph paragraph, bool separatorsOnly)
	{
		string text = GetNumberText(bookmark, paragraph, separatorsOnly);
		return TrimTrailingPeriod(text);
	}

	/// <summary>
	/// Finds the first and last indices of the level's NumberFormat where ListLevel.C is true. num
	/// is the first such index and num2 is the number of characters after the last. That many
	/// characters are cut from the front and back of the label text. Example: if C holds only at
	/// indices 1 and 2 of a four-character format, then num is 1 and num2 is 1, so the label "(3)"
	/// becomes "3". If C never holds, both stay -1 and the text is kept whole.
	/// </summary>
	private static string BuildListLabelNumber(Paragraph paragraph)
	{
		if (!paragraph.y())
		{
			return TrimTrailingPeriod(string.Empty);
		}
		ListLabel listLabel = paragraph.ListLabel;
		string numberFormat = listLabel.A().NumberFormat;
		int num = -1;
		int num2 = -1;
		for (int i = 0; i < numberFormat.Length; i++)
		{
			if (ListLevel.C(numberFormat[i]))
			{
				num = ((num == -1) ? i : num);
				num2 = numberFormat.Length - i - 1;
			}
		}
		string text = listLabel.F();
		if (num > 0)
		{
			text = text.Remove(0, num);
		}
		if (num2 > 0)
		{
			text = text.Remove(text.Length - num2);
		}
		return TrimTrailingPeriod(text);
	}

	/// <summary>
	/// Falls back to the no-context form when position text is unsupported. num counts the leading
	/// levels at which the target label and the last matching label before the field's paragraph
	/// share both Q(i) and L(i). Example: if levels 0 and 1 match and level 2 differs, num is 2,
	/// and that count goes to QUa.O. Without a preceding label num stays 0.
	/// </summary>
	private static string BuildFullContextNumber(Field field, Bookmark bookmark, Paragraph paragraph, Paragraph fieldParagraph, bool separatorsOnly, string separator)
	{
		if (!IsRelativePositionSupported(field))
		{
			return BuildNoContextNumber(bookmark, paragraph, separatorsOnly, separator);
		}
		xUa xUa = FindLabel(bookmark, paragraph);
		if (xUa == null)
		{
			return TrimTrailingPeriod(null);
		}
		xUa xUa2 = FindPrecedingLabel(xUa, fieldParagraph);
		int num = 0;
		if (xUa2 != null)
		{
			for (int i = 0; i < xUa.j(); i++)
			{
				ListLevel listLevel = xUa2.Q(i);
				ListLevel listLevel2 = xUa.Q(i);
				int startAt = xUa2.L(i);
				int startAt2 = xUa.L(i);
				if (listLevel != listLevel2 || startAt != startAt2)
				{
					break;
				}
				num++;
			}
		}
		return TrimTrailingPeriod(QUa.O(xUa, num, GetSeparatorFilter(separatorsOnly), separator));
	}

	/// <summary>
	/// Scans every paragraph under paragraph.u() deeply, in order, and keeps the last one whose
	/// label has the same level-0 ListLevel. The scan stops after the given paragraph, so that
	/// paragraph itself can be the result.
	/// </summary>
	private static xUa FindPrecedingLabel(xUa label, Paragraph paragraph)
	{
		ListLevel listLevel = label.Q(0);
		xUa result = null;
		foreach (Paragraph childNode in paragraph.u().GetChildNodes(NodeType.Paragraph, isDeep: true))
		{
			xUa xUa = GetParagraphLabel(childNode);
			if (xUa != null && xUa.Q(0) == listLevel)
			{
				result = xUa;
			}
			if (childNode == paragraph)
			{
				break;
			}
		}
		return result;
	}

	private static string BuildNoContextNumber(Bookmark bookmark, Paragraph paragraph, bool separatorsOnly, string separator)
	{
		xUa xUa = FindLabel(bookmark, paragraph);
		string text = null;
		if (xUa != null)
		{
			text = QUa.m(xUa, GetSeparatorFilter(separatorsOnly), separator);
		}
		return TrimTrailingPeriod(text);
	}

	private static string AppendPosition(Field field, Bookmark bookmark, Paragraph paragraph, bool addPosition, string number)
	{
		string text = (addPosition ? GetPositionText(field, bookmark, paragraph) : string.Empty);
		StringBuilder stringBuilder = new StringBuilder(number.Length + text.Length + 2);
		stringBuilder.Append('\u200e');
		stringBuilder.Append(number);
		if (!string.IsNullOrEmpty(text))
		{
			stringBuilder.Append(' ');
			stringBuilder.Append(text);
		}
		return stringBuilder.ToString();
	}

	private static string GetPositionText(Field field, Bookmark bookmark, Paragraph paragraph)
	{
		if (bookmark == null)
		{
			return GetRelativePosition(field, paragraph);
		}
		return GetRelativePosition(field, bookmark);
	}

	/// <summary>
	/// Text that fails MN.t becomes empty. Only one final period is removed: "1.2." becomes "1.2",
	/// and "1.." becomes "1.".
	/// </summary>
	private static string TrimTrailingPeriod(string text)
	{
		if (!MN.t(text))
		{
			return string.Empty;
		}
		if (text[text.Length - 1] == '.')
		{
			return text.Remove(text.Length - 1, 1);
		}
		return text;
	}

	/// <summary>
	/// Prefers the label of the paragraph's first FieldListNum field and falls back to
	/// ListLabel.e().
	/// </summary>
	private static xUa GetParagraphLabel(Paragraph paragraph)
	{
		return GetListNumLabel(paragraph) ?? paragraph.ListLabel.e();
	}

	private static string GetNumberText(Bookmark bookmark, Paragraph paragraph, bool separatorsOnly)
	{
		xUa xUa = FindLabel(bookmark, paragraph);
		if (xUa == null)
		{
			return null;
		}
		return QUa.M(xUa, GetSeparatorFilter(separatorsOnly));
	}

	/// <summary>
	/// Tries four sources in order. First, a FieldListNum field whose E() nodes contain the
	/// bookmark start. Second, the paragraph's own list label. Third, a FieldListNum field that
	/// starts inside the bookmark. Fourth, the paragraph's first FieldListNum field. A null
	/// bookmark skips the first and third.
	/// </summary>
	private static xUa FindLabel(Bookmark bookmark, Paragraph paragraph)
	{
		List<Field> allowedFields = GetListNumFields(paragraph);
		xUa xUa = GetFieldLabel(FindFieldContainingBookmark(bookmark, allowedFields));
		if (xUa != null)
		{
			return xUa;
		}
		xUa xUa2 = paragraph.ListLabel.e();
		if (xUa2 != null)
		{
			return xUa2;
		}
		xUa xUa3 = GetFieldLabel(FindFieldInBookmark(bookmark, allowedFields));
		if (xUa3 != null)
		{
			return xUa3;
		}
		return GetFieldLabel(GetFirst(allowedFields));
	}

	private static xUa GetFieldLabel(Field field)
	{
		if (field == null)
		{
			return null;
		}
		return tUW.B(field);
	}

	private static xUa GetListNumLabel(Paragraph paragraph)
	{
		return GetFieldLabel(GetFirstListNumField(paragraph));
	}

	private static Field GetFirstListNumField(Paragraph paragraph)
	{
		return GetFirst(iUh.K(paragraph, deepSearch: false, FieldType.FieldListNum));
	}

	private static Field GetFirst(IList<Field> fields)
	{
		if (fields.Count == 0)
		{
			return null;
		}
		return fields[0];
	}

	/// <summary>
	/// Returns the first field, in list order, whose E() bookmark starts include this bookmark's
	/// start.
	/// </summary>
	private static Field FindFieldContainingBookmark(Bookmark bookmark, List<Field> fields)
	{
		if (fields.Count == 0)
		{
			return null;
		}
		if (bookmark == null)
		{
			return null;
		}
		foreach (Field item in fields)
		{
			if (OUY.c(item.E(), NodeType.BookmarkStart).Contains(bookmark.BookmarkStart))
			{
				return item;
			}
		}
		return null;
	}

	private static Field FindFieldInBookmark(Bookmark bookmark, List<Field> fields)
	{
		if (fields.Count == 0)
		{
			return null;
		}
		if (bookmark == null)
		{
			return null;
		}
		// The bookmark's field starts are collected once, before the loop, and then matched
		// against each candidate's Start.
		IList<Node> list = OUY.c(bookmark.K(), NodeType.FieldStart);
		foreach (Field item in fields)
		{
			if (list.Contains(item.Start))
			{
				return item;
			}
		}
		return null;
	}

	private static List<Field> GetListNumFields(Paragraph paragraph)
	{
		return iUh.K(paragraph, deepSearch: false, FieldType.FieldListNum);
	}

	/// <summary>
	/// A null filter means no filtering. Otherwise the one shared NumberSeparatorFilter instance is
	/// used.
	/// </summary>
	private static xUh GetSeparatorFilter(bool separatorsOnly)
	{
		if (!separatorsOnly)
		{
			return null;
		}
		return NumberSeparatorFilter.Instance;
	}

	/// <summary>
	/// Maps the value of OJ.v(localeId) to a pair of strings, one for each value of isAbove. Values
	/// 44 and 4 are split again on the exact localeId, and any unlisted value uses the default
	/// pair.
	/// </summary>
	private static class RelativePositionText
	{
		internal static string Get(int localeId, bool isAbove)
		{
			switch (OJ.v(localeId))
			{
			case 54:
				if (isAbove)
				{
					return "SIMPLIFIED CHINESE NUM 2";
				}
				return "CHINESE LEGAL SIMPLIFIED";
			case 43:
				if (isAbove)
				{
					return "TAIWAN CHINESE NUM 2";
				}
				return "TAIWAN CHINESE COUNTING";
			case 44:
				if (localeId == 2092)
				{
					if (isAbove)
					{
						return "CHINESE NUM 3";
					}
					return "CHINESE TRADITIONAL LEGAL";
				}
				if (isAbove)
				{
					return "CHINESE TRADITIONAL NUM 2";
				}
				return "CHINESE TRADITIONAL LEGAL";
			case 45:
				if (isAbove)
				{
					return "CHINESE NUM 2";
				}
				return "CHINESE SIMPLIFIED LEGAL";
			case 35:
				if (isAbove)
				{
					return "CHINESE NUM";
				}
				return "CHINESE SIMPLIFIED NUM";
			case 2:
				if (isAbove)
				{
					return "CHINESE NUM 3";
				}
				return "CHINESE TRADITIONAL LEGAL";
			case 3:
				if (isAbove)
				{
					return "CHINESE NUM 2";
				}
				return "CHINESE SIMPLIFIED LEGAL";
			case 4:
				if (localeId == 2052)
				{
					if (isAbove)
					{
						return "CHINESE COUNTING TEN THOUSAND";
					}
					return "CHINESE SIMPLIFIED NUM";
				}
				if (isAbove)
				{
					return "CHINESE COUNTING THOUSAND";
				}
				return "CHINESE SIMPLIFIED";
			case 26:
				if (isAbove)
				{
					return "JAPANESE KANJI";
				}
				return "JAPANESE COUNTING";
			case 5:
				if (isAbove)
				{
					return "HANGUL SYLLABLE";
				}
				return "KOREAN COUNTING";
			case 6:
				if (isAbove)
				{
					return "HANGUL JAMO";
				}
				return "KOREAN DIGITAL";
			case 19:
				if (isAbove)
				{
					return "TURKISH LOWERCASE ALPHABETIC";
				}
				return "CHINESE LEGAL SIMPLIFIED";
			case 37:
				if (isAbove)
				{
					return "THAI NUM";
				}
				return "THAI COUNTING";
			case 11:
				if (isAbove)
				{
					return "ARABIC LOWERCASE ALPHABETIC";
				}
				return "ARABIC ALPHABETIC";
			case 12:
				if (isAbove)
				{
					return "ARABIC ABJAD";
				}
				return "ARABIC ABJAD";
			case 55:
				if (isAbove)
				{
					return "HEBREW NON-STANDARD DECIMAL";
				}
				return "HEBREW NUM";
			case 7:
				if (isAbove)
				{
					return "VIETNAMESE CARDTEXT";
				}
				return "VIETNAMESE NUM";
			case 8:
				if (isAbove)
				{
					return "LAO NUM";
				}
				return "LAO COUNTING";
			case 14:
				if (isAbove)
				{
					return "KHMER NUM";
				}
				return "KHMER COUNTING";
			case 16:
				if (isAbove)
				{
					return "NEPALI COUNTING";
				}
				return "NEPALI NUM";
			case 17:
				if (isAbove)
				{
					return "PERSIAN NUM";
				}
				return "PERSIAN COUNTING";
			case 63:
				if (isAbove)
				{
					return "CIRCLE NUM";
				}
				return "URDU COUNTING";
			case 65:
				if (isAbove)
				{
					return "AIUEO";
				}
				return "URDU ALPHABETIC";
			case 18:
				if (isAbove)
				{
					return "TURKISH UPPERCASE ALPHABETIC";
				}
				return "TURKISH UPPERCASE LEGAL";
			case 38:
				if (isAbove)
				{
					return "AIUEO HALF WIDTH";
				}
				return "TURKISH UPPERCASE CARDTEXT";
			case 39:
				if (isAbove)
				{
					return "IROHA BROAD WIDTH";
				}
				return "BENGALI COUNTING";
			case 62:
				if (isAbove)
				{
					return "SINGLE BYTE NUM";
				}
				return "SINGLE BYTE KOREAN COUNTING";
			case 20:
				if (isAbove)
				{
					return "HANGUL JAMO";
				}
				return "KOREAN DIGITAL";
			case 21:
				if (isAbove)
				{
					return "KOREAN DIGITAL";
				}
				return "DOUBLE BYTE ARABIC NUM";
			case 22:
				if (isAbove)
				{
					return "HEBREW STANDARD DECIMAL";
				}
				return "JAPANESE DIGITAL TEN THOUSAND";
			case 24:
				if (isAbove)
				{
					return "ARABIC BIDI ABJAD";
				}
				return "JAPANESE 180 KANJI ADDTO 1979";
			case 25:
				if (isAbove)
				{
					return "CHINESE NUM 2";
				}
				return "JAPANESE 180 KANJI RADICAL ADDTO 1979";
			case 27:
				if (isAbove)
				{
					return "CHINESE NUM 3";
				}
				return "JAPANESE 287 KANJI ADDTO 1979";
			case 36:
				if (isAbove)
				{
					return "HINDI ALPHABETIC";
				}
				return "HINDI COUNTING";
			case 10:
				if (isAbove)
				{
					return "ARABIC BIDI ALPHABETIC";
				}
				return "ARABIC BIDI ALPHABETIC MIDDLE EAST";
			case 29:
				if (isAbove)
				{
					return "CHINESE NUM 2";
				}
				return "CHINESE SIMPLIFIED NUM 3";
			case 68:
				if (isAbove)
				{
					return "YAKUT ALPHABETIC";
				}
				return "DZONGKHA NUM";
			case 31:
				if (isAbove)
				{
					return "JAPANESE DIGITAL TEN THOUSAND";
				}
				return "CHINESE SIMPLIFIED NUM 4";
			case 34:
				if (isAbove)
				{
					return "CHINESE SIMPLIFIED NUM 2";
				}
				return "CHINESE SIMPLIFIED NUM 2?";
			default:
				if (isAbove)
				{
					return "ARABIC";
				}
				return "CIRCLE NUM";
			}
		}
	}

	/// <summary>
	/// Only the character test does any work: xUhiFv accepts the listed punctuation, the int and
	/// NumberStyle members return their input unchanged, and xUhiFd does nothing. A private
	/// constructor keeps Instance as the only object.
	/// </summary>
	private sealed class NumberSeparatorFilter : xUh
	{
		private NumberSeparatorFilter()
		{
		}

		internal static readonly xUh Instance = new NumberSeparatorFilter();

		void xUh.xUhiFd(int value)
		{
		}

		bool xUh.xUhiFv(char value)
		{
			return IsSeparator(value);
		}

		int xUh.xUhiFc(int value)
		{
			return value;
		}

		NumberStyle xUh.xUhiFt(NumberStyle value)
		{
			return value;
		}

		/// <summary>
		/// Example: '.' and '|' return true, while digits, letters and spaces return false.
		/// </summary>
		private static bool IsSeparator(char value)
		{
			switch (value)
			{
			case '(':
			case ')':
			case ',':
			case '-':
			case '.':
			case '/':
			case ':':
			case ';':
			case '[':
			case '\\':
			case ']':
			case '{':
			case '|':
			case '}':
				return true;
			default:
				return false;
			}
		}
	}

	/// <summary>
	/// Visits field separators and field ends within the copied content and remembers the last
	/// separator seen. At each end, matching special characters between that separator and the end
	/// are replaced. When an end arrives with no separator pending, the owning field's separator is
	/// used instead.
	/// </summary>
	private sealed class PageBreakReplacer : XX
	{
		private FieldSeparator currentSeparator;

		private readonly FieldSeparator fieldSeparator;

		private readonly FieldEnd fieldEnd;

		internal PageBreakReplacer(FieldSeparator separator, FieldEnd end)
			: base(NodeType.FieldSeparator, NodeType.FieldEnd)
		{
			this.fieldSeparator = separator;
			this.fieldEnd = end;
		}

		/// <summary>
		/// Only FieldFormTextInput field characters are passed on to the base; all others are
		/// ignored here.
		/// </summary>
		protected override void XXiFt(Node node, Node other)
		{
			if (((FieldChar)node).FieldType != ZenbeMex.Fields.FieldType.FieldFormTextInput)
			{
				return;
			}
			base.XXiFt(node, other);
		}

		protected override void XXiFB(Node node)
		{
			FieldChar fieldChar = (FieldChar)node;
			switch (fieldChar.NodeType)
			{
			case NodeType.FieldSeparator:
				this.currentSeparator = (FieldSeparator)fieldChar;
				break;
			case NodeType.FieldEnd:
				if (this.currentSeparator == null)
				{
					this.currentSeparator = this.fieldSeparator;
				}
				ReplacePageBreaks(this.currentSeparator, fieldChar);
				// Clearing the separator means the next end that has no separator of its own pairs
				// with the owning field's separator, not with a stale one.
				this.currentSeparator = null;
				break;
			}
		}

		/// <summary>
		/// After the base finishes, a separator still pending has had no end, so it is closed
		/// against the owning field's end.
		/// </summary>
		protected override void XXiFb()
		{
			base.XXiFb();
			if (this.currentSeparator != null)
			{
				ReplacePageBreaks(this.currentSeparator, this.fieldEnd);
			}
		}

		/// <summary>
		/// Each match gets a ControlChar.O run, with formatting from zw.d&lt;qCF&gt;(item.m()),
		/// inserted before it; then the match is removed, so the run takes its exact position.
		/// </summary>
		private static void ReplacePageBreaks(Node start, Node end)
		{
			List<SpecialChar> list = FindPageBreaks(start, end);
			if (list == null)
			{
				return;
			}
			foreach (SpecialChar item in list)
			{
				item.ParentNode.InsertBefore<ZenbeMex.Run>(new ZenbeMex.Run(item.Document, ControlChar.O, zw.d<qCF>(item.m())), item);
				item.Remove();
			}
		}

		/// <summary>
		/// Collects SpecialChar nodes whose text equals ControlChar.T, excluding both bounds. Nodes
		/// are collected first and replaced later, so the tree is not changed while t9 walks it.
		/// The list is allocated only on the first match, and null means none were found.
		/// </summary>
		private static List<SpecialChar> FindPageBreaks(Node start, Node end)
		{
			RUF rUF = new RUF(start, includeSeparator: false, end, includeLast: false);
			List<SpecialChar> list = null;
			using (t9 t9 = new t9(rUF))
			{
				while (t9.t())
				{
					if (t9.s().NodeType != NodeType.SpecialChar)
					{
						continue;
					}
					SpecialChar specialChar = (SpecialChar)t9.s();
					if (!(specialChar.GetText() != ControlChar.T))
					{
						if (list == null)
						{
							list = new List<SpecialChar>();
						}
						list.Add(specialChar);
					}
				}
			}
			return list;
		}
	}
}
