/*
 * Applies the value's unit as bottom padding to a table or a cell format; when qHa.b cannot
 * convert the unit, the existing padding is kept.
 */
using ZenbeMex.Tables;

internal sealed class UKa : qHa
{
	internal UKa() : base(iEb.i(-612476888))
	{
	}

	internal override void GGa1RIf(RGa value, Table table)
	{
		MIa unit = value.q();
		double padding;
		if (qHa.b(unit, out padding))
		{
			table.BottomPadding = padding;
		}
	}

	internal override void GGa1RIh(RGa value, CellFormat cellFormat)
	{
		MIa unit = value.q();
		double padding;
		if (qHa.b(unit, out padding))
		{
			cellFormat.BottomPadding = padding;
		}
	}
}
