/*
 * Sets LeftPadding on a table or a cell format from a property value. The target is left untouched
 * unless qHa.b accepts the value and yields a padding.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Internal;
using ZenbeMex.Tables;

namespace ZenbeMex.Internal;

internal sealed class LeftPaddingProperty : qHa
{
	internal LeftPaddingProperty()
		: base(iEb.i(-612474969))
	{
	}

	internal override void GGa1RIf(RGa property, Table table)
	{
		MIa value = property.q();
		if (qHa.b(value, out var padding))
		{
			table.LeftPadding = padding;
		}
	}

	internal override void GGa1RIh(RGa property, CellFormat cellFormat)
	{
		MIa value = property.q();
		if (qHa.b(value, out var padding))
		{
			cellFormat.LeftPadding = padding;
		}
	}
}
