/*
 * Walks a node range and joins its visible text. Options decide whether hidden text, deleted or
 * inserted revisions, comments, footnotes and field content are kept. Every static ExtractText
 * overload ends in the one that builds a TextExtractor over a NodeRange and runs ExtractCore.
 * ExtractCore appends text from inline nodes and from childless composites, and OnWalkEvent
 * appends a composite's fcvf() text when the walk exits it. Meanwhile UpdateFieldState keeps
 * fieldDepth, so that field content between a start and its separator is dropped.
 */
using System.Diagnostics;
using System.Text;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class TextExtractor : NodeEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ExportOptions2 options;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int fieldDepth;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly StringBuilder builder = new StringBuilder();

	private TextExtractor(NodeRange range, ExportOptions2 exportOptions)
		: base(range)
	{
		options = exportOptions;
	}

	internal static string ExtractText(NodeRange range)
	{
		return ExtractText(range, new ExportOptions2());
	}

	/// <summary>
	/// flag is passed to exportOptions.bkbe, and every other option keeps its default.
	/// </summary>
	internal static string ExtractText(NodeRange range, bool flag)
	{
		ExportOptions2 exportOptions = new ExportOptions2();
		exportOptions.bkbe(flag);
		return ExtractText(range, exportOptions);
	}

	/// <summary>
	/// Both end nodes are included.
	/// </summary>
	internal static string ExtractText(Node startNode, Node endNode)
	{
		return ExtractText(startNode, includeCurrentNode: true, endNode, includeEndNode: true);
	}

	internal static string ExtractText(Node startNode, bool includeCurrentNode, Node endNode, bool includeEndNode)
	{
		return ExtractText(startNode, includeCurrentNode, endNode, includeEndNode, new ExportOptions2());
	}

	internal static string ExtractText(Node startNode, bool includeCurrentNode, Node endNode, bool includeEndNode, bool flag)
	{
		ExportOptions2 exportOptions = new ExportOptions2();
		exportOptions.bkbe(flag);
		return ExtractText(startNode, includeCurrentNode, endNode, includeEndNode, exportOptions);
	}

	internal static string ExtractText(Node startNode, bool includeCurrentNode, Node endNode, bool includeEndNode, ExportOptions2 exportOptions)
	{
		return ExtractText(new NodeRange(startNode, includeCurrentNode, endNode, includeEndNode), exportOptions);
	}

	internal static string ExtractText(NodeRange range, ExportOptions2 exportOptions)
	{
		using TextExtractor extractor = new TextExtractor(range, exportOptions);
		return extractor.ExtractCore();
	}

	private string ExtractCore()
	{
		// cmhh receives whether the current node is not a skipped subtree, and the loop ends when
		// it returns false.
		while (cmhh(!IsSkippedSubtree()))
		{
			UpdateFieldState();
			// Nodes in a skipped comment or footnote, or inside an open field, add nothing.
			if (IsSkippedSubtree() || IsInsideSkippedField())
			{
				continue;
			}
			if (cmhs().IsComposite)
			{
				CompositeNode compositeNode = (CompositeNode)cmhs();
				// Childless composites append their fcvf() text here; those with children get it
				// from OnWalkEvent when the walk exits them, after their content.
				if (!compositeNode.HasChildNodes && !IsStructuralParagraphEnd(compositeNode))
				{
					builder.Append(compositeNode.fcvf());
				}
			}
			else if (IsInlineVisible())
			{
				builder.Append(cmhs().GetText());
			}
		}
		return builder.ToString();
	}

	private bool IsInlineVisible()
	{
		// Only Inline nodes are checked for hidden font or revisions; any other node counts as
		// visible.
		if (!(cmhs() is Inline inline))
		{
			return true;
		}
		if (inline.Font.Hidden && !options.bkbf())
		{
			return false;
		}
		if (inline.IsDeleteRevision && !options.bkbg())
		{
			return false;
		}
		if (inline.IsInsertRevision && !options.bkbh())
		{
			return false;
		}
		return true;
	}

	private bool IsSkippedSubtree()
	{
		// Comments are skipped when options.bkbi() is true, and footnotes when options.bkbj() is
		// true.
		if (cmhs() is Comment)
		{
			return options.bkbi();
		}
		return cmhs() is ZenbeMex.Notes.Footnote && options.bkbj();
	}

	private bool IsStructuralParagraphEnd(Node candidate)
	{
		// The candidate qualifies only if it is the paragraph that fhfz() returns for the node at
		// the range's end cursor, and that node passes NodeFilter2.ehsi; its fcvf() text is then
		// left out.
		Node node = cmhr().EndCursor().bhvd();
		if (candidate.NodeType != NodeType.Paragraph || !NodeFilter2.ehsi(node) || node.fhfz() != candidate)
		{
			return false;
		}
		Paragraph paragraph = (Paragraph)candidate;
		// Any one of the end-of-cell, end-of-section or end-of-header/footer flags, or any of the
		// four fhl checks, makes the paragraph structural.
		if (!paragraph.IsEndOfCell && !paragraph.fhlz() && !paragraph.fhly() && !paragraph.fhlx() && !paragraph.fhlw() && !paragraph.IsEndOfSection)
		{
			return paragraph.IsEndOfHeaderFooter;
		}
		return true;
	}

	protected override void OnWalkEvent(WalkEvent walkEvent)
	{
		// Assumes the node being exited is composite, as the cast requires.
		if (walkEvent == WalkEvent.NodeExit && !IsStructuralParagraphEnd(cmhs()))
		{
			builder.Append(((CompositeNode)cmhs()).fcvf());
		}
	}

	private void UpdateFieldState()
	{
		// Without options.bkbe(), only field characters of entry fields change the depth.
		if (!options.bkbe() && !IsEntryFieldChar())
		{
			return;
		}
		switch (cmhs().NodeType)
		{
		case NodeType.FieldStart:
			EnterField();
			break;
		case NodeType.FieldSeparator:
			// For a non-static field, the start takes depth to 1, the separator brings it back to
			// 0 so the result is kept, and the end leaves it alone. For an outermost static field
			// the separator keeps depth at 1, dropping the result too, and the end brings it to 0.
			if (!IsOutermostStaticFieldChar())
			{
				LeaveField();
			}
			break;
		case NodeType.FieldEnd:
			if (!((FieldEnd)cmhs()).HasSeparator || IsOutermostStaticFieldChar())
			{
				LeaveField();
			}
			break;
		}
	}

	private bool IsOutermostStaticFieldChar()
	{
		// Static handling applies only at depth 1 or below; nested field characters always count
		// as non-static.
		if (fieldDepth > 1)
		{
			return false;
		}
		return FieldRules.IsFieldCharStatic((FieldChar)cmhs());
	}

	private void EnterField()
	{
		fieldDepth++;
	}

	private void LeaveField()
	{
		if (fieldDepth > 0)
		{
			fieldDepth--;
		}
		else
		{
			// A separator or end with no open field discards all text gathered so far.
			builder.Length = 0;
		}
	}

	private bool IsInsideSkippedField()
	{
		if (fieldDepth > 0)
		{
			return true;
		}
		switch (cmhs().NodeType)
		{
		case NodeType.FieldSeparator:
		case NodeType.FieldEnd:
		case NodeType.FieldStart:
			// Field characters themselves are never output when bkbe() is set; otherwise only
			// those of entry fields are hidden.
			if (!options.bkbe())
			{
				return IsEntryFieldChar();
			}
			return true;
		default:
			return false;
		}
	}

	private bool IsEntryFieldChar()
	{
		if (!(cmhs() is FieldChar fieldChar))
		{
			return false;
		}
		return FieldRules.IsEntryField(fieldChar.FieldType);
	}
}
