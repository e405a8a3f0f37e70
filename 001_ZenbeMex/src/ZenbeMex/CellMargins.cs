/*
 * Derives a table cell's horizontal margins. For each side it keeps a border half and an extent,
 * stored as Extent2 pairs in start and end. FromCell reads padding and border widths from the
 * cell's first node and from the node after its last one, and swaps the two when the row's bgqc()
 * holds. Whether a leading indent applies then picks the formula.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
namespace ZenbeMex;

internal sealed class CellMargins
{
	private Extent2 start;

	private Extent2 end;

	internal CellMargins()
	{
		this.SetStart(new Extent2(0, 0));
		SetEnd(new Extent2(0, 0));
	}

	private CellMargins(int startBorder, int startPadding, int endBorder, int endPadding)
	{
		this.SetStart(new Extent2(startBorder, startPadding));
		SetEnd(new Extent2(endBorder, endPadding));
	}

	internal Extent2 GetStart()
	{
		return start;
	}

	internal void SetStart(Extent2 value)
	{
		start = value;
	}

	internal Extent2 GetEnd()
	{
		return end;
	}

	internal void SetEnd(Extent2 value)
	{
		end = value;
	}

	internal static CellMargins FromCell(TableCell cell)
	{
		TableCellNode first = cell.GetFirstCell();
		// The right-side values come from the node that follows the last cell, not from the last
		// cell itself.
		TableCellNode last = cell.GetLastCell().GetNextNode();
		if (cell.GetRowNode().bgqc())
		{
			TableCellNode swap = first;
			first = last;
			last = swap;
		}
		int leftPadding = first.GetCellFormat().bfaz();
		int rightPadding = last.GetCellFormat().bfbc();
		int leftBorder = TableLayoutMath.GetBorderWidth(first, BorderType.Left);
		int rightBorder = TableLayoutMath.GetBorderWidth(last, BorderType.Right);
		int leftHalf;
		int rightHalf;
		int leftExtent;
		int rightExtent;
		if (cell.IsLeadingIndentApplied())
		{
			// The left border half comes from the cell's own border properties unless
			// dejv().eeee() holds; in that case it comes from the first node's border.
			leftHalf = ((!cell.dejv().eeee()) ? (cell.GetCellProperties().bojf()[BorderType.Left].cady() / 2) : (leftBorder / 2));
			rightHalf = cell.GetCellProperties().bojf()[BorderType.Right].cady() / 2;
			// With a leading indent, the extent adds twice the indent to the full padding and
			// border. For example, indent 3, padding 10 and border 4 give 6 + 10 + 4 = 20.
			int indent = cell.GetLeadingIndent() * 2;
			leftExtent = indent + leftPadding + leftBorder;
			rightExtent = indent + rightPadding + rightBorder;
		}
		else
		{
			leftHalf = leftBorder / 2;
			rightHalf = rightBorder / 2;
			// Without an indent, padding and half the border overlap, so the larger one wins. For
			// example, padding 2 and border 8 give Max(2, 4) = 4.
			leftExtent = Math.Max(leftPadding, leftBorder / 2);
			rightExtent = Math.Max(rightPadding, rightBorder / 2);
		}
		return new CellMargins(leftHalf, leftExtent, rightHalf, rightExtent);
	}
}
