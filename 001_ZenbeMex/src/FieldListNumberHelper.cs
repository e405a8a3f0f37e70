/*
 * Supports fields that refer to bookmarked content: it decides whether such a field can update in
 * the main pass, copies the bookmarked content into the field result, and builds list-number and
 * relative-position text for the result. Number text comes from the list-number fields or list
 * label of the target paragraph, is cut to the requested form, loses one trailing period and goes
 * through BuildResult, which adds a left-to-right mark and optional position text.
 */
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Math;

internal static partial class FieldListNumberHelper
{
	internal static FieldUpdatePass GetUpdateMode(Field field, string bookmarkName, bool deferred)
	{
		if (TextUtilities.IsBlank(bookmarkName))
		{
			return FieldUpdatePass.MainLoop;
		}
		Bookmark bookmark = BookmarkHelper.Find(field, bookmarkName);
		if (bookmark == null)
		{
			return FieldUpdatePass.MainLoop;
		}
		if (BookmarkHelper.IsIgnored(bookmark.BookmarkStart))
		{
			return FieldUpdatePass.MainLoop;
		}
		// Only bookmarks that pass the blank-name, lookup and ignored checks can be deferred, and
		// for them the deferred flag wins outright.
		if (deferred)
		{
			return FieldUpdatePass.DeferredUpdateRef;
		}
		bool hasField = false;
		// Scans the bookmark's nodes in order. Meeting this field's own start keeps the main pass,
		// even if another field start came earlier. Otherwise any field start inside the bookmark
		// defers the update, and a bookmark with no fields stays in the main pass.
		foreach (Node node in bookmark.GetInnerNodes())
		{
			if (node == field.Start)
			{
				return FieldUpdatePass.MainLoop;
			}
			if (node.NodeType == NodeType.FieldStart)
			{
				hasField = true;
			}
		}
		if (!hasField)
		{
			return FieldUpdatePass.MainLoop;
		}
		return FieldUpdatePass.DeferredUpdateRef;
	}

	internal static Paragraph UpdateBookmarkParagraph(Field field, Bookmark bookmark, bool scheduleUpdate, out bool isMatched)
	{
		// The tracker scans the field's result from the separator to the content end, with both
		// ends passed as not inclusive, and reports whether the named bookmark was matched there.
		NamedBookmarkTracker tracker = new NamedBookmarkTracker(new BarcodeResult(field.Separator, false, GetContentEnd(field), false), bookmark.Name);
		tracker.Run();
		isMatched = tracker.IsMatched();
		ScheduleUpdate(field, scheduleUpdate);
		return GetParagraph(bookmark.BookmarkStart, true);
	}

	private static Node GetContentEnd(Field field)
	{
		Node end = GetEnclosingMath(field);
		if (end == null)
		{
			end = field.End;
		}
		return end;
	}

	/// <summary>
	/// Returns the outermost OfficeMath holding the field end only when the separator is outside
	/// that same math. If both sit in one math, or the end is in none, it returns null and
	/// GetContentEnd falls back to the field end.
	/// </summary>
	private static OfficeMath GetEnclosingMath(Field field)
	{
		OfficeMath endMath = GetOuterMath(field.End);
		if (endMath == null)
		{
			return null;
		}
		OfficeMath separatorMath = GetOuterMath(field.Separator);
		if (separatorMath == null || separatorMath != endMath)
		{
			return endMath;
		}
		return null;
	}

	private static OfficeMath GetOuterMath(Node node)
	{
		OfficeMath math = (OfficeMath)node.GetAncestor(NodeType.OfficeMath);
		if (math == null)
		{
			return null;
		}
		return math.GetOutermostMath();
	}

	internal static FieldUpdateResult UpdateFieldContent(Field field, Bookmark bookmark, BarcodeResult range, Paragraph paragraph, bool removeOnly, bool mainTextOnly)
	{
		if (mainTextOnly)
		{
			// The main-text-only option stays on only when the field itself ends in the main text
			// story.
			mainTextOnly = field.End.GetStory().StoryType == StoryType.MainText;
		}
		string error = FindCircularReference(field, range, mainTextOnly);
		if (error != null)
		{
			return new FieldErrorResult(field, error);
		}
		bool hasListNumbers = ContainsListNumField(range);
		ScheduleUpdate(field, hasListNumbers);
		// When the bookmark starts directly in a row or table, the range restarts at the first
		// child of its first paragraph, inclusive, and keeps its original end.
		Node tableStart = GetTableContentStart(bookmark, range);
		if (tableStart != null)
		{
			range = new BarcodeResult(tableStart, true, range.GetEnd().GetNode(), range.IsEndInclusive());
		}
		CompositeMatcher stopMatcher = new CompositeMatcher();
		stopMatcher.Add(new FieldMatcher(field));
		stopMatcher.Add(new FieldSeparatorEndMatcher(field.Separator, field.End));
		if (!removeOnly)
		{
			NodeCopier.CopyContent(range, GetContentEnd(field), new CompositeNodeComparer(new INodeComparer[] { new MainTextComparer(mainTextOnly), new FieldNodeComparer() }), stopMatcher, true, NodeCopyMode.PreserveFormatting);
			// When the given paragraph is not the one holding the bookmark end, a second copy runs
			// from the field's paragraph with the paragraph after the given one.
			if (paragraph != GetParagraph(bookmark.BookmarkEnd, false))
			{
				NodeCopier.CopyContent(field.Start.ParentParagraph, paragraph.GetFollowingParagraph());
			}
		}
		else
		{
			// With removeOnly nothing is copied. The bookmark is removed and the field is still
			// reported as updated.
			bookmark.Remove();
		}
		return new FieldResultUpdated(field);
	}

	private static Paragraph GetParagraph(Node node, bool isStart)
	{
		if (node.GetNodeKind() == NodeKind2.Inline)
		{
			return (Paragraph)node.GetParentComposite();
		}
		if (!isStart)
		{
			return NodeTreeHelper.GetPreviousParagraph(node);
		}
		return NodeTreeHelper.GetNextParagraph(node);
	}

	private static string FindCircularReference(Field field, BarcodeResult range, bool includeSubDocuments)
	{
		// Two cases are reported as errors: any range that contains this field's own start, and,
		// for a field inside a table, a range that contains a section.
		bool inTable = field.Start.FindAncestor(NodeType.Table) != null;
		CompositeWalkerBase walker = new CompositeWalkerBase(range);
		bool enterChildren = true;
		while (walker.MoveNext(enterChildren))
		{
			Node node = walker.GetCurrent();
			if (node == field.Start)
			{
				return StringTable.GetString(1247234047);
			}
			if (inTable && node.NodeType == NodeType.Section)
			{
				return StringTable.GetString(1247233997);
			}
			// This flag applies to the next MoveNext, so a sub-document node's children are
			// entered only when includeSubDocuments is true.
			enterChildren = includeSubDocuments || !(node is SubDocumentNode);
		}
		return null;
	}

	private static bool ContainsListNumField(BarcodeResult range)
	{
		foreach (Node node in range)
		{
			if (node.NodeType == NodeType.FieldStart && FieldTypeClassifier.IsListNumberType(((FieldStart)node).FieldType))
			{
				return true;
			}
		}
		return false;
	}

	private static Node GetTableContentStart(Bookmark bookmark, BarcodeResult range)
	{
		CompositeNode parent = bookmark.BookmarkStart.ParentNode;
		// Only a bookmark whose start sits directly in a row or table gets a new start. Otherwise,
		// or when the range holds no paragraph, null leaves the range as it is.
		if (!(parent.NodeType == NodeType.Row || parent.NodeType == NodeType.Table))
		{
			return null;
		}
		foreach (Node node in range)
		{
			if (node.NodeType == NodeType.Paragraph)
			{
				return ((CompositeNode)node).FirstChild;
			}
		}
		return null;
	}

	internal static bool ShouldUpdateField(Field field)
	{
		if (field.IsInactive())
		{
			return false;
		}
		// Inactive fields and fields inside footnotes get no update. The position methods then
		// return an empty string, and GetRelativeNumber falls back to the full number.
		return field.Start.GetAncestor(NodeType.Footnote) == null;
	}

	internal static string FormatAtBookmark(Field field, Bookmark bookmark)
	{
		return FormatAtNode(field, bookmark.BookmarkStart);
	}

	internal static string FormatAtNode(Field field, Node node)
	{
		if (!ShouldUpdateField(field))
		{
			return string.Empty;
		}
		// The position word depends on the field's locale and on whether the target node comes
		// before the field start.
		return RelativePositionText.Get(field.LocaleId, node.IsBefore(field.Start));
	}

	internal static string FormatLocale(Field field, bool isAbove)
	{
		if (!ShouldUpdateField(field))
		{
			return string.Empty;
		}
		return RelativePositionText.Get(field.LocaleId, isAbove);
	}

	private static void ScheduleUpdate(Field field, bool schedule)
	{
		if (schedule)
		{
			field.GetUpdater().Schedule(new FieldUpdateTask(field.GetFieldKey()));
		}
	}

	internal static string FormatWithLabel(Field field, Bookmark bookmark, Paragraph paragraph, bool useMarker, bool includePosition)
	{
		string number = GetNumberText(bookmark, paragraph, useMarker);
		return BuildResult(field, bookmark, paragraph, includePosition, number);
	}

	internal static string FormatParagraph(Field field, Paragraph paragraph, bool includePosition)
	{
		string number = GetLabelNumber(paragraph);
		return BuildResult(field, null, paragraph, includePosition, number);
	}

	internal static string FormatParagraphRange(Field field, Bookmark bookmark, Paragraph paragraph, Paragraph referenceParagraph, bool useMarker, string separator, bool includePosition)
	{
		string number = GetRelativeNumber(field, bookmark, paragraph, referenceParagraph, useMarker, separator);
		return BuildResult(field, bookmark, paragraph, includePosition, number);
	}

	internal static string FormatLabelWithOptions(Field field, Bookmark bookmark, Paragraph paragraph, bool useMarker, string separator, bool includePosition)
	{
		string number = GetFullNumber(bookmark, paragraph, useMarker, separator);
		return BuildResult(field, bookmark, paragraph, includePosition, number);
	}

	private static string GetNumberText(Bookmark bookmark, Paragraph paragraph, bool useMarker)
	{
		return TrimTrailingPeriod(GetNumberWithoutContext(bookmark, paragraph, useMarker));
	}

	private static string GetLabelNumber(Paragraph paragraph)
	{
		if (!paragraph.HasListLabel())
		{
			return TrimTrailingPeriod(string.Empty);
		}
		int i;
		string text;
		int prefixLength;
		string format;
		int suffixLength;
		ListLabel label = paragraph.ListLabel;
		format = label.GetListLevel().NumberFormat;
		prefixLength = -1;
		suffixLength = -1;
		// prefixLength ends as the index of the first level placeholder and suffixLength as the
		// count of characters after the last one. With no placeholder both stay -1 and the label
		// text is kept whole.
		for (i = 0; i < format.Length; i++)
		{
			if (ListLevel.IsLevelPlaceholder(format[i]))
			{
				prefixLength = prefixLength != -1 ? prefixLength : i;
				suffixLength = format.Length - i - 1;
			}
		}
		text = label.GetLabelText();
		// For example, a 5-character format with placeholders at indexes 1 and 3 gives prefix 1
		// and suffix 1, so the label (1.2) becomes 1.2.
		if (prefixLength > 0)
		{
			text = text.Remove(0, prefixLength);
		}
		if (suffixLength > 0)
		{
			text = text.Remove(text.Length - suffixLength);
		}
		return TrimTrailingPeriod(text);
	}

	private static string GetRelativeNumber(Field field, Bookmark bookmark, Paragraph paragraph, Paragraph referenceParagraph, bool useMarker, string separator)
	{
		if (!ShouldUpdateField(field))
		{
			return GetFullNumber(bookmark, paragraph, useMarker, separator);
		}
		ListNumberInfo info = GetListInfo(bookmark, paragraph);
		if (info == null)
		{
			return TrimTrailingPeriod(null);
		}
		ListNumberInfo referenceInfo = FindPreviousListInfo(info, referenceParagraph);
		// sharedLevels counts the leading levels where the reference paragraph has the same level
		// object and number. Numbers 2.1.3 against a reference of 2.1.1 give 2, and that count
		// goes to the formatter along with the full info.
		int sharedLevels = 0;
		if (referenceInfo != null)
		{
			for (int i = 0; i < info.GetLevelCount(); i++)
			{
				ListLevel referenceLevel = referenceInfo.GetLevel(i);
				ListLevel level = info.GetLevel(i);
				int referenceNumber = referenceInfo.GetNumber(i);
				int number = info.GetNumber(i);
				if (referenceLevel != level || referenceNumber != number)
				{
					break;
				}
				sharedLevels++;
			}
		}
		return TrimTrailingPeriod(ListNumberFormatter.Format(info, sharedLevels, GetMarker(useMarker), separator));
	}

	private static ListNumberInfo FindPreviousListInfo(ListNumberInfo info, Paragraph paragraph)
	{
		ListLevel level = info.GetLevel(0);
		ListNumberInfo previous = null;
		// Walks every paragraph of the root in order, up to and including the given one, and keeps
		// the last one whose first level matches. The given paragraph itself can therefore be the
		// result.
		foreach (Paragraph candidate in paragraph.GetRootNode().GetChildNodes(NodeType.Paragraph, true))
		{
			ListNumberInfo candidateInfo = GetParagraphListInfo(candidate);
			if (candidateInfo != null && candidateInfo.GetLevel(0) == level)
			{
				previous = candidateInfo;
			}
			if (candidate == paragraph)
			{
				break;
			}
		}
		return previous;
	}

	private static string GetFullNumber(Bookmark bookmark, Paragraph paragraph, bool useMarker, string separator)
	{
		ListNumberInfo info = GetListInfo(bookmark, paragraph);
		string number = null;
		if (info != null)
		{
			number = ListNumberFormatter.Format(info, GetMarker(useMarker), separator);
		}
		return TrimTrailingPeriod(number);
	}

	private static string BuildResult(Field field, Bookmark bookmark, Paragraph paragraph, bool includePosition, string number)
	{
		string position = includePosition ? GetPositionText(field, bookmark, paragraph) : string.Empty;
		// The capacity covers the number, the position, the left-to-right mark and the separating
		// space.
		StringBuilder builder = new StringBuilder(number.Length + position.Length + 2);
		// Every result starts with U+200E, the left-to-right mark, even when the position is
		// empty.
		builder.Append('\u200E');
		builder.Append(number);
		if (!string.IsNullOrEmpty(position))
		{
			builder.Append(' ');
			builder.Append(position);
		}
		return builder.ToString();
	}

	private static string GetPositionText(Field field, Bookmark bookmark, Paragraph paragraph)
	{
		if (bookmark == null)
		{
			return FormatAtNode(field, paragraph);
		}
		return FormatAtBookmark(field, bookmark);
	}

	private static string TrimTrailingPeriod(string text)
	{
		// Input without content is replaced by a fixed table string. Otherwise one trailing period
		// is removed, so 3.1. becomes 3.1 while 3.1 is unchanged.
		if (!TextUtilities.HasContent(text))
		{
			return StringTable.GetString(1247081335);
		}
		if (text[text.Length - 1] != '.')
		{
			return text;
		}
		return text.Remove(text.Length - 1, 1);
	}

	private static ListNumberInfo GetParagraphListInfo(Paragraph paragraph)
	{
		// A list-number field in the paragraph takes priority over the paragraph's list label.
		return GetListNumFieldInfo(paragraph) ?? paragraph.ListLabel.GetListNumberInfo();
	}

	private static string GetNumberWithoutContext(Bookmark bookmark, Paragraph paragraph, bool useMarker)
	{
		ListNumberInfo info = GetListInfo(bookmark, paragraph);
		if (info == null)
		{
			return null;
		}
		return ListNumberFormatter.Format(info, GetMarker(useMarker));
	}

	private static ListNumberInfo GetListInfo(Bookmark bookmark, Paragraph paragraph)
	{
		List<Field> fields = GetListNumFields(paragraph);
		// Sources are tried in this order: a list-number field whose result holds the bookmark
		// start, the paragraph's own list label, a list-number field whose start lies inside the
		// bookmark, and the paragraph's first list-number field. The result is null only when none
		// of them yields info.
		return GetFieldListInfo(FindFieldContainingBookmark(bookmark, fields)) ?? paragraph.ListLabel.GetListNumberInfo() ?? GetFieldListInfo(FindFieldInsideBookmark(bookmark, fields)) ?? GetFieldListInfo(FirstOrNull(fields));
	}

	private static ListNumberInfo GetFieldListInfo(Field field)
	{
		if (field == null)
		{
			return null;
		}
		return FieldTypeClassifier.GetListNumberInfo(field);
	}

	private static ListNumberInfo GetListNumFieldInfo(Paragraph paragraph)
	{
		return GetFieldListInfo(GetFirstListNumField(paragraph));
	}

	private static Field GetFirstListNumField(Paragraph paragraph)
	{
		return FirstOrNull(FieldMapBuilder.CollectFields(paragraph, false, new FieldType[] { FieldType.FieldListNum }));
	}

	private static Field FirstOrNull(IList<Field> fields)
	{
		// Returns null for an empty list instead of indexing past it.
		if (fields.Count == 0)
		{
			return null;
		}
		return fields[0];
	}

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
		foreach (Field field in fields)
		{
			if (NodeFilter.FilterByType(field.GetResultNodes(), new NodeType[] { NodeType.BookmarkStart }).Contains(bookmark.BookmarkStart))
			{
				return field;
			}
		}
		return null;
	}

	private static Field FindFieldInsideBookmark(Bookmark bookmark, List<Field> fields)
	{
		if (fields.Count == 0)
		{
			return null;
		}
		if (bookmark == null)
		{
			return null;
		}
		IList<Node> fieldStarts = NodeFilter.FilterByType(bookmark.GetInnerNodes(), new NodeType[] { NodeType.FieldStart });
		foreach (Field field in fields)
		{
			if (fieldStarts.Contains(field.Start))
			{
				return field;
			}
		}
		return null;
	}

	private static List<Field> GetListNumFields(Paragraph paragraph)
	{
		return FieldMapBuilder.CollectFields(paragraph, false, new FieldType[] { FieldType.FieldListNum });
	}

	private static ListNumberMarker GetMarker(bool useMarker)
	{
		// A null marker goes to the formatter when no marker is requested; otherwise the one
		// shared instance is used.
		if (!useMarker)
		{
			return null;
		}
		return SingletonMarker.Instance;
	}

	private sealed class SingletonMarker : ListNumberMarker
	{
		private SingletonMarker()
		{
		}

		internal static readonly ListNumberMarker Instance = new SingletonMarker();
	}

	private sealed class FieldSeparatorEndMatcher : NodeTypeMatcher
	{
		private FieldSeparator currentSeparator;
		private readonly FieldSeparator separator;
		private readonly FieldEnd end;

		internal FieldSeparatorEndMatcher(FieldSeparator separator, FieldEnd end)
			: base(new NodeType[] { NodeType.FieldSeparator, NodeType.FieldEnd })
		{
			this.separator = separator;
			this.end = end;
		}
	}
}
