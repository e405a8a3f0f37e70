/*
 * Bundles a start CellFormat7, an end CellFormat7 and a Hashtable lookup so they travel as one
 * value.
 */
using System.Collections;

internal sealed class FormatResult
{
	internal FormatResult(CellFormat7 start, Hashtable lookup, CellFormat7 end)
	{
		this.start = start;
		this.lookup = lookup;
		this.end = end;
	}

	internal CellFormat7 start;

	internal CellFormat7 end;

	internal Hashtable lookup;
}
