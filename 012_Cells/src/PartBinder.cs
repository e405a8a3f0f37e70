/*
 * Builds a CellExpression for a chart item, applying the named template through StyleApplier when
 * one is set, then falling back to Items when the expression still has no values.
 */
using System.Collections;

internal sealed class PartBinder
{
    internal string Title;
    internal string TemplateName;
    internal string Description;
    internal ArrayList Items;
    internal CellExpression Build(ChartItem item, ParserContext2 context)
    {
        CellExpression expression = new CellExpression(item);
        if (TemplateName != null)
        {
            StyleApplier.affm(TemplateName, expression, context);
        }
        if (expression.GetValues() == null || expression.GetValues().Count == 0)
        {
            expression.SetValues(this.Items);
        }
        return expression;
    }
}
