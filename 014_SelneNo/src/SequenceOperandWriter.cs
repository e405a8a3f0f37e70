/*
 * Binds the PATHINCURVE property: its value splits into one or two items, which are written as
 * XCoordinates and YCoordinates. An empty value is not allowed.
 */
using System.Collections.Generic;

internal sealed class SequenceOperandWriter : PropertyBinderBase
{
    public override string GetName()
    {
        return "PATHINCURVE";
    }

    public override CssProperty GetKind()
    {
        return CssProperty.Overflow;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
    {
        IList<Context2> items = ExpressionNode.Detach(value);
        if (items.Count > 2)
        {
            // A third item is reported through the error built from it, so nothing is written.
            throw CreateFontFromObject(items[2]);
        }

        if (items.Count == 1)
        {
            // A single item serves both axes: a lone 5 writes XCoordinates 5 and YCoordinates 5.
            items.Add(items[0]);
        }

        writer.WriteProperty("XCoordinates", items[0], important);
        writer.WriteProperty("YCoordinates", items[1], important);
    }
}
