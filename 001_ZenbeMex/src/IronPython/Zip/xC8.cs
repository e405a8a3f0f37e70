/*
 * Small stateless helpers that test or measure document nodes. They return a list label's trailing
 * text, match runs in headers and footers, match one particular embedded image, check how the
 * enclosing section starts, check a node's children and next sibling, and compute a common indent
 * for a table cell.
 */
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Tables;

namespace IronPython.Zip
{
	internal static class xC8
	{
		internal static string d(ZenbeMex.Lists.ListLabel label)
		{
			// Nothing gives an empty string, and every other trailing character gives the same
			// fixed string.
			if (label.p() == ListTrailingCharacter.Nothing)
			{
				return string.Empty;
			}
			return YFP.O(-745843992);
		}

		internal static bool v(ZenbeMex.Run run)
		{
			// This reads two parent levels above the run without null checks.
			return run != null && run.ParentNode.ParentNode.NodeType == ZenbeMex.NodeType.HeaderFooter && MN.m3(run.Text, YFP.O(-746382976));
		}

		internal static bool c(Node node)
		{
			if (node == null || node.NodeType != ZenbeMex.NodeType.Shape)
			{
				return false;
			}
			ZenbeMex.Drawing.ImageData imageData = ((ZenbeMex.Drawing.Shape)node).ImageData;
			if (imageData == null || !imageData.b())
			{
				return false;
			}
			byte[] imageBytes = imageData.ImageBytes;
			// Only an image of exactly 8818 bytes can match, and the hash of nE.B's result is
			// computed only for that size.
			return imageBytes.Length == 8818 && nE.B(imageBytes).GetHashCode() == 217815787;
		}

		internal static bool t(Node node)
		{
			CompositeNode ancestor = node.GetAncestor(ZenbeMex.NodeType.Body);
			if (ancestor == null)
			{
				return false;
			}
			Section section;
			return ((section = (((Node)ancestor.ParentNode).O() as Section)) != null && (section.PageSetup.SectionStart == ZenbeMex.SectionStart.Continuous || section.PageSetup.SectionStart == ZenbeMex.SectionStart.NewColumn));
		}

		internal static bool B(CompositeNode parent)
		{
			// A parent with no children returns true.
			for (Node child = parent.O(); child != null; child = child.M())
			{
				if (child.NodeType != ZenbeMex.NodeType.Paragraph)
				{
					return false;
				}
			}
			return true;
		}

		internal static bool n(Node node)
		{
			Node nextSibling = node.M();
			// A following paragraph counts only if its O() is non-null or another sibling comes
			// after it.
			return nextSibling != null && (!(nextSibling is Paragraph) || ((Paragraph)nextSibling).O() != null || nextSibling.M() != null);
		}

		internal static double b(Cell cell)
		{
			// Gives the smallest indent across all paragraphs, or 0 if any paragraph's alignment
			// differs from the first one's or YJ.Y accepts its indent. Left-aligned indents of 36
			// and 18 give 18.
			ZenbeMex.ParagraphAlignment alignment = cell.FirstParagraph.ParagraphFormat.Alignment;
			double minIndent = double.MaxValue;
			foreach (Paragraph paragraph in cell.Paragraphs)
			{
				if (paragraph.ParagraphFormat.Alignment != alignment)
				{
					return 0.0;
				}
				double indent = xC8.GetIndent(paragraph);
				if (YJ.Y(indent))
				{
					return 0.0;
				}
				if (indent < minIndent)
				{
					minIndent = indent;
				}
			}
			return minIndent;
		}

		private static double GetIndent(Paragraph paragraph)
		{
			ZenbeMex.ParagraphFormat format = paragraph.ParagraphFormat;
			// Only a negative first-line indent (a hanging indent) is counted. For example, left
			// 36 with first-line -18 gives 18 for Left alignment. Alignments not listed here give
			// 0.
			double hanging = format.FirstLineIndent < 0.0 ? format.FirstLineIndent : 0.0;
			switch (format.Alignment)
			{
			case ZenbeMex.ParagraphAlignment.Left:
				return format.LeftIndent + hanging;
			case ZenbeMex.ParagraphAlignment.Right:
				return format.RightIndent;
			case ZenbeMex.ParagraphAlignment.Distributed:
			case ZenbeMex.ParagraphAlignment.ThaiDistributed:
				return (format.LeftIndent + format.RightIndent + hanging) / 2.0;
			default:
				return 0.0;
			}
		}
	}
}
