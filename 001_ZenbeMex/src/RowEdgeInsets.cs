/*
 * Computes a row's left and right outer and inner insets from its first and last cells, swapping
 * them when row.Vka1RIp().V() is true.
 */
using System;

internal sealed class RowEdgeInsets
{
	internal RowEdgeInsets()
	{
		Left = new Jpa(0, 0);
		Right = new Jpa(0, 0);
	}

	private RowEdgeInsets(int leftOuter, int leftInner, int rightOuter, int rightInner)
	{
		Left = new Jpa(leftOuter, leftInner);
		Right = new Jpa(rightOuter, rightInner);
	}

	internal Jpa Left { get; set; }

	internal Jpa Right { get; set; }

	internal static RowEdgeInsets Compute(ooa row)
	{
		ela firstCell = row.y();
		ela lastCell = row.z().p();
		if (row.Vka1RIp().V())
		{
			ela swap = firstCell;
			firstCell = lastCell;
			lastCell = swap;
		}

		int leftPadding = firstCell.D().D();
		int rightPadding = lastCell.D().G();
		int leftBorder = fla.m(firstCell, ZenbeMex.BorderType.Left);
		int rightBorder = fla.m(lastCell, ZenbeMex.BorderType.Right);

		int leftOuter;
		int rightOuter;
		int leftInner;
		int rightInner;
		// When row.t() holds, outer values are half the row's border widths and inner values add
		// twice row.m() to padding and full cell border. Otherwise, padding 3 and border 8 give
		// outer 4 and inner max(3, 4) = 4.
		if (row.t())
		{
			if (((Vka)row).m().Pa())
			{
				leftOuter = leftBorder / 2;
			}
			else
			{
				leftOuter = row.E().H()[ZenbeMex.BorderType.Left].F() / 2;
			}
			rightOuter = row.E().H()[ZenbeMex.BorderType.Right].F() / 2;
			int spacing = row.m() * 2;
			leftInner = spacing + leftPadding + leftBorder;
			rightInner = spacing + rightPadding + rightBorder;
		}
		else
		{
			leftOuter = leftBorder / 2;
			rightOuter = rightBorder / 2;
			leftInner = Math.Max(leftPadding, leftBorder / 2);
			rightInner = Math.Max(rightPadding, rightBorder / 2);
		}

		return new RowEdgeInsets(leftOuter, leftInner, rightOuter, rightInner);
	}
}
