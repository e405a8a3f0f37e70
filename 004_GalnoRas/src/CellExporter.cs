/*
 * Turns one Aspose.Slides table cell into a CSS class rule: the node's selector becomes the class
 * name, and the rule's declaration block gets the cell's effective fill, then its height and width
 * in points, before the rule is added to the style sheet.
 */
using Aspose.Slides;

internal static class CellExporter
{
	private static void AddCellRule(CssNodeBase node, ICell cell, CssStyleSheet styleSheet)
	{
		string text = node.GetSelector();
		DeclarationBlock block = new DeclarationBlock();
		node.GetAttributes().aozp().awei(new CssClassList2(text, false));
		ShapeFillBuilder.AppendFill(cell.CellFormat.GetEffective().FillFormat, block, node);
		block.SetDeclaration(CssLength4.FromLength(CssLength2.aasg((double)cell.Height, CssLength2.Unit.Pt)));
		block.SetDeclaration(org.bzwg(CssLength2.aasg((double)cell.Width, CssLength2.Unit.Pt)));
		styleSheet.Add(new SelectorRule(new ClassSelector(text), block));
	}
}
