/*
 * Reads column-rule values from the style source, returning the color directly as a Color and the
 * width wrapped in an ExecutionState by its Create factory.
 */
using System.Drawing;

internal sealed partial class ColumnRuleStyle : StyleSourceBase
{
    internal static ColumnRuleStyle Create(ColorResolverBase context)
    {
        return new ColumnRuleStyle(context);
    }

    public Color GetRuleColor()
    {
        return this.GetColor(CssProperty.ColumnRuleColor);
    }

    public ExecutionState GetRuleWidth()
    {
        return ExecutionState.Create(this.GetValue(CssProperty.ColumnRuleWidth));
    }
}
