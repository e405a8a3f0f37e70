/// <summary>
/// Applies the bottom padding to a table or a cell.
/// </summary>
internal sealed class BottomPaddingApplier : PaddingApplierBase
{
	internal BottomPaddingApplier() : base("ZenbeMexTableCellBottomPadding")
	{
	}

	internal override void ApplyPadding(EvalResult node, ZenbeMex.Tables.Table element)
	{
		double num;
		// When the text does not parse, the padding already set on the table is left unchanged.
		if (TryParsePadding(node.GetText(), out num))
		{
			element.BottomPadding = num;
		}
	}

	internal override void ApplyPadding(EvalResult node, ZenbeMex.Tables.CellFormat element)
	{
		double num;
		// When the text does not parse, the cell keeps its current bottom padding.
		if (TryParsePadding(node.GetText(), out num))
		{
			element.BottomPadding = num;
		}
	}
}
