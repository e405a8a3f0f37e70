/*
 * Fills a fixed 14-byte payload of kind 4187 from a FormulaCell: a state code, a placement code,
 * flag bytes, the 8-byte Offset value at bytes 4 to 11, and a count or marker at bytes 12 to 13.
 */
using System;

internal sealed class HeaderWriter7 : PayloadRecord
{
	public HeaderWriter7()
	{
		SetKind(4187);
		SetSize(14);
		payload = new byte[14];
	}

	internal void WriteHeader(FormulaCell cell)
	{
		// Byte 0 is 1 for a formula anchor and 2 otherwise, plus 2 when the cell is enabled.
		if (cell.Enabled())
		{
            if (cell.Anchor() == ImageKind.Formula)
			{
				payload[0] = 3;
			}
			else
			{
				payload[0] = 4;
			}
		}
        else if (cell.Anchor() == ImageKind.Formula)
		{
			payload[0] = 1;
		}
		else
		{
			payload[0] = 2;
		}

        // Placements not listed here leave byte 1 at 0.
        switch (cell.Placement())
		{
            case CaseKind.Number:
			{
				payload[1] = 1;
				break;
			}
            case CaseKind.Minimum:
			{
				payload[1] = 2;
				break;
			}
            case CaseKind.Percentile:
			{
				payload[1] = 5;
				break;
			}
            case CaseKind.Maximum:
			{
				payload[1] = 3;
				break;
			}
            case CaseKind.Percent:
			{
				payload[1] = 4;
				break;
			}
		}

		if (cell.Printable())
		{
			payload[2] = 1;
		}

		payload[3] = 1;

		Array.Copy(BitConverter.GetBytes(cell.Offset()), 0, payload, 4, 8);

        if (cell.Placement() == CaseKind.Percent)
		{
            CellExpression expression;
            if (cell.Anchor() == ImageKind.Formula)
			{
				expression = cell.ParsedFormula();
			}
			else
			{
				expression = cell.ParsedArrayFormula();
			}

			// With no parsed expression, bytes 12 and 13 stay zero.
			if (expression == null)
			{
				return;
			}
            Array.Copy(BitConverter.GetBytes((ushort)expression.GetValueTotalCount()), 0, payload, 12, 2);
		}
		else
		{
			payload[12] = 1;
		}
	}
}
