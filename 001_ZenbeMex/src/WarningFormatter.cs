/*
 * Builds layout warnings of the MinorFormattingLoss type from a description plus text saying where
 * the problem is. The warning goes either to the document's callback or to a callback the caller
 * passes in. For a Node, the location text comes from walking the fgyy() chain: Body nodes are
 * skipped, the walk stops at a Document or GlossaryDocument, and each node's type label and
 * details are joined with a separator. Layout entities and cells produce no location text.
 */
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Notes;

internal sealed class WarningFormatter
{
	public WarningFormatter()
	{
	}

	/// <summary>
	/// Uses the same two-slot format string as DescribeNode, here filled with the description and
	/// the location text.
	/// </summary>
	internal static WarningInfo CreateWarning(string warningDescription, object warningSource)
	{
		return new WarningInfo(WarningType.MinorFormattingLoss, WarningSource.Layout, string.Format(StringTable2.Lookup(-2076897589), warningDescription, GetSourceDescription(warningSource)));
	}

	internal static void EmitWarning(Document4 document, string warningDescription, object warningSource)
	{
		// Nothing is emitted when document.elbk accepts the description or when elbz() returns no
		// callback.
		if (!document.elbk(warningDescription) && document.elbz() != null)
		{
			document.elbz().Warning(CreateWarning(warningDescription, warningSource));
		}
	}

	internal static void EmitWarning(IWarningCallback warningCallback, string warningDescription, object warningSource)
	{
		// A null callback drops the warning without any error.
		if (warningCallback != null)
		{
			warningCallback.Warning(CreateWarning(warningDescription, warningSource));
		}
	}

	private static string GetSourceDescription(object warningSource)
	{
		string text;
		// A null source matches none of these patterns and ends up as empty text.
		if (warningSource is Node node)
		{
			text = DescribeNodePath(node);
		}
		else if (warningSource is LayoutEntity2 shapeObjAdapter)
		{
			text = DescribeLayoutEntity(shapeObjAdapter);
		}
		else if (warningSource is CellClone cellAdapter)
		{
			text = DescribeCell(cellAdapter);
		}
		else
		{
			text = string.Empty;
		}
		// The prefix is added only to non-empty text, so a source with no location yields the bare
		// description.
		if (StringHelper.IsValid(text))
		{
			text = StringTable2.Lookup(-2076980556) + text;
		}
		return text;
	}

	private static string DescribeNodePath(Node warningSource)
	{
		if (warningSource == null)
		{
			return string.Empty;
		}
		StringBuilder stringBuilder = new StringBuilder();
		// The walk starts at the source node itself, so the innermost node comes first. For a run
		// inside a paragraph, inside a body, inside a section, inside the document, the output is
		// the run's entry, then the paragraph's, then the section's.
		for (Node node = warningSource; node != null; node = node.fgyy())
		{
			if (node.NodeType != NodeType.Body)
			{
				if (node.NodeType == NodeType.Document || node.NodeType == NodeType.GlossaryDocument)
				{
					break;
				}
				// Separators go only between entries, never before the first one.
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(StringTable2.Lookup(-2076844183));
				}
				stringBuilder.Append(DescribeNode(node));
			}
		}
		return stringBuilder.ToString();
	}

	private static string DescribeNode(Node node)
	{
		return string.Format(StringTable2.Lookup(-2076897589), GetNodeTypeName(node), GetNodeDetails(node));
	}

	/// <summary>
	/// The three comment node types share one label, and so do the three field node types.
	/// Footnotes are split by FootnoteType and shapes by whether they are VML.
	/// </summary>
	private static string GetNodeTypeName(Node node)
	{
		switch (node.NodeType)
		{
		case NodeType.Any:
			return StringTable2.Lookup(-2076729685);
		case NodeType.Body:
			return StringTable2.Lookup(-2076980569);
		case NodeType.BookmarkEnd:
			return StringTable2.Lookup(-2076980516);
		case NodeType.BookmarkStart:
			return StringTable2.Lookup(-2076980543);
		case NodeType.BuildingBlock:
			return StringTable2.Lookup(-2076980492);
		case NodeType.Cell:
			return StringTable2.Lookup(-2076978208);
		case NodeType.Comment:
		case NodeType.CommentRangeStart:
		case NodeType.CommentRangeEnd:
			return StringTable2.Lookup(-2076979937);
		case NodeType.Document:
			return StringTable2.Lookup(-2076979959);
		case NodeType.FieldStart:
		case NodeType.FieldSeparator:
		case NodeType.FieldEnd:
			return StringTable2.Lookup(-2076979910);
		case NodeType.Footnote:
			if (((Footnote)node).FootnoteType != FootnoteType.Footnote)
			{
				return StringTable2.Lookup(-2076979914);
			}
			return StringTable2.Lookup(-2076979936);
		case NodeType.FormField:
			return StringTable2.Lookup(-2076979887);
		case NodeType.GlossaryDocument:
			return StringTable2.Lookup(-2076979904);
		case NodeType.GroupShape:
			return StringTable2.Lookup(-2076979864);
		case NodeType.HeaderFooter:
			// Each header or footer type has its own label, and any other value leaves the switch
			// to the generic label at the end.
			switch (((HeaderFooter)node).HeaderFooterType)
			{
			case ZenbeMex.HeaderFooterType.FooterEven:
				return StringTable2.Lookup(-2076979810);
			case ZenbeMex.HeaderFooterType.FooterFirst:
				return StringTable2.Lookup(-2076979833);
			case ZenbeMex.HeaderFooterType.FooterPrimary:
				return StringTable2.Lookup(-2076979793);
			case ZenbeMex.HeaderFooterType.HeaderEven:
				return StringTable2.Lookup(-2076979758);
			case ZenbeMex.HeaderFooterType.HeaderFirst:
				return StringTable2.Lookup(-2076979717);
			case ZenbeMex.HeaderFooterType.HeaderPrimary:
				return StringTable2.Lookup(-2076979741);
			}
			break;
		case NodeType.Null:
			return StringTable2.Lookup(-2076846405);
		case NodeType.OfficeMath:
			return StringTable2.Lookup(-2076980202);
		case NodeType.Paragraph:
			return StringTable2.Lookup(-2076978682);
		case NodeType.Row:
			return StringTable2.Lookup(-2076978198);
		case NodeType.Run:
			return StringTable2.Lookup(-2076980162);
		case NodeType.Section:
			return StringTable2.Lookup(-2076978184);
		case NodeType.Shape:
			if (((Shape)node).MarkupLanguage == ShapeMarkupLanguage.Vml)
			{
				return StringTable2.Lookup(-2076978582);
			}
			return StringTable2.Lookup(-2076980172);
		case NodeType.SmartTag:
			return StringTable2.Lookup(-2076980131);
		case NodeType.SpecialChar:
			return StringTable2.Lookup(-2076980147);
		case NodeType.StructuredDocumentTag:
			return StringTable2.Lookup(-2076980107);
		case NodeType.System:
			return StringTable2.Lookup(-2076847288);
		case NodeType.Table:
			return StringTable2.Lookup(-2076730922);
		}
		return StringTable2.Lookup(-2076980073);
	}

	/// <summary>
	/// Bookmark starts and ends give their name. Section, table, row, cell and paragraph nodes give
	/// their position among same-type siblings. Field, footnote, form field and math nodes give
	/// empty text, as does any type not listed.
	/// </summary>
	private static string GetNodeDetails(Node node)
	{
		switch (node.NodeType)
		{
		case NodeType.BookmarkEnd:
		{
			BookmarkEnd bookmarkEnd2 = (BookmarkEnd)node;
			return string.Format(StringTable2.Lookup(-2076980089), bookmarkEnd2.Name);
		}
		case NodeType.BookmarkStart:
		{
			BookmarkStart bookmarkStart = (BookmarkStart)node;
			return string.Format(StringTable2.Lookup(-2076980089), bookmarkStart.Name);
		}
		case NodeType.Section:
		case NodeType.Table:
		case NodeType.Row:
		case NodeType.Cell:
		case NodeType.Paragraph:
			return string.Format(StringTable2.Lookup(-2076804028), GetNodeIndex(node).ToString());
		case NodeType.Comment:
		{
			Comment comment = (Comment)node;
			// The comment's text and each run's text go through StringHelper.brpr with the
			// argument 10 before formatting.
			return string.Format(StringTable2.Lookup(-2076980046), comment.Id, StringHelper.brpr(comment.GetText(), 10));
		}
		case NodeType.Run:
			return string.Format(StringTable2.Lookup(-2076980089), StringHelper.brpr(node.GetText(), 10));
		case NodeType.CommentRangeEnd:
		{
			CommentRangeEnd commentRangeEnd = (CommentRangeEnd)node;
			return string.Format(StringTable2.Lookup(-2076980058), commentRangeEnd.Id);
		}
		case NodeType.CommentRangeStart:
		{
			CommentRangeStart commentRangeStart = (CommentRangeStart)node;
			return string.Format(StringTable2.Lookup(-2076980058), commentRangeStart.Id);
		}
		case NodeType.FieldStart:
		case NodeType.FieldSeparator:
		case NodeType.FieldEnd:
			return string.Empty;
		case NodeType.Footnote:
		case NodeType.FormField:
		case NodeType.OfficeMath:
			return string.Empty;
		case NodeType.GroupShape:
		case NodeType.Shape:
			// VML shapes and group shapes report feoe() and Name; the rest report Width and
			// Height.
			if (((ShapeBase)node).MarkupLanguage == ShapeMarkupLanguage.Vml)
			{
				ShapeBase shapeBase2 = (ShapeBase)node;
				return string.Format(StringTable2.Lookup(-2076980046), shapeBase2.feoe(), shapeBase2.Name);
			}
			ShapeBase shapeBase = (ShapeBase)node;
			return string.Format(StringTable2.Lookup(-2076980016), shapeBase.Width, shapeBase.Height);
		case NodeType.SpecialChar:
		{
			// The first UTF-16 unit is split into its high byte and then its low byte; U+000C, for
			// example, gives {0x00, 0x0C}. An empty text makes text[0] throw
			// IndexOutOfRangeException.
			string text = ((SpecialChar)node).GetText();
			byte[] bytes = new byte[2]
			{
				(byte)(text[0] >> 8),
				(byte)text[0]
			};
			return string.Format(StringTable2.Lookup(-2076980031), StringHelper.brpr(bytes));
		}
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Counts from 1 and adds one for each earlier node of the same NodeType met while walking from
	/// node.fgyy().fcoc() along fgze(). With nodes P, T, P before a paragraph, the result is 3.
	/// </summary>
	private static int GetNodeIndex(Node node)
	{
		int num = 1;
		// If the node is never reached, the walk runs to null and counts every same-type node in
		// the chain. A node whose fgyy() is null throws here.
		for (Node node2 = node.fgyy().fcoc(); node2 != null && node2 != node; node2 = node2.fgze())
		{
			if (node2.NodeType == node.NodeType)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Always empty, so warnings from layout entities carry no location and no prefix.
	/// </summary>
	private static string DescribeLayoutEntity(LayoutEntity2 shapeObjAdapter)
	{
		return string.Empty;
	}

	/// <summary>
	/// Always empty, so warnings from cells carry no location and no prefix.
	/// </summary>
	private static string DescribeCell(CellClone cellAdapter)
	{
		return string.Empty;
	}
}
