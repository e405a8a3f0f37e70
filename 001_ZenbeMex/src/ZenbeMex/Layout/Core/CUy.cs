/*
 * Applies formatting across a range that crosses paragraphs. After the base handling, every
 * paragraph node in the range has its formatting rebuilt. The override of hUyiFn combines the base
 * result with formatting taken from the node's own type.
 */
using System;

namespace ZenbeMex.Layout.Core
{
	internal sealed class CUy : hUy
	{
		internal CUy(Inline inline) : base(inline.e((DCF)0), new int[] { 265 })
		{
		}

		/// <summary>
		/// Returns early when no paragraph is found from range.y(), or when range.y() and range.s()
		/// lead to the same paragraph.
		/// </summary>
		protected override void hUyiFt(RUF range)
		{
			base.hUyiFt(range);
			Paragraph paragraph = hUF.m(range.y().O(), NodeType.Paragraph) as Paragraph;
			if (paragraph == null)
			{
				return;
			}
			Paragraph paragraph2 = hUF.m(range.s().O(), NodeType.Paragraph) as Paragraph;
			if (paragraph == paragraph2)
			{
				return;
			}
			foreach (Node node in range)
			{
				if (node.NodeType == NodeType.Paragraph)
				{
					// The result of q is re-checked for null, so a node that yields no paragraph
					// is skipped.
					Paragraph paragraph3 = (Paragraph)node.q(NodeType.Paragraph);
					if (paragraph3 != null)
					{
						paragraph3.E(this.CreateMergedFormatting(paragraph3.P(), paragraph3));
					}
				}
			}
		}

		protected override qCF hUyiFn(qCF formatting, Node node)
		{
			qCF result = base.hUyiFn(formatting, node);
			qCF limit = CUy.GetNodeFormatting(node);
			result.y(limit);
			return result;
		}

		/// <summary>
		/// Reads formatting from paragraphs, shapes, runs, special characters and structured
		/// document tags; any other node type throws ArgumentOutOfRangeException.
		/// </summary>
		private static qCF GetNodeFormatting(Node node)
		{
			NodeType nodeType = node.NodeType;
			qCF result;
			switch (nodeType)
			{
				default:
					throw new ArgumentOutOfRangeException();
				case NodeType.Paragraph:
					result = ((Paragraph)node).h((DCF)128);
					break;
				case NodeType.Shape:
				case NodeType.Run:
				case NodeType.SpecialChar:
				{
					result = ((EV)node).EViFc((DCF)128);
					break;
				}
				case NodeType.StructuredDocumentTag:
				{
					Markup.StructuredDocumentTag structuredDocumentTag = (Markup.StructuredDocumentTag)node;
					result = new qCF();
					VUZ.n(structuredDocumentTag.Document, (Paragraph)structuredDocumentTag.GetAncestor(NodeType.Paragraph), structuredDocumentTag.f3(), result, (DCF)128);
					break;
				}
			}

			// Every branch's result receives EgiFM(50) before it is returned.
			result.EgiFM(50);
			return result;
		}

		private qCF CreateMergedFormatting(qCF formatting, Node node)
		{
			// Builds the result through the override, so the node's own formatting is already
			// combined in before V is applied.
			qCF result = this.hUyiFn(formatting, node);
			formatting.V(result, 40, 30);
			return result;
		}
	}
}
