/*
 * CSS property rule for PauseAfter. It is not inherited, defaults to a fixed value-set entry and
 * takes its name from the string table.
 */
using SelneNo;
using System;

internal sealed class PauseAfterRule : PropertyRule
{
    public override String GetName()
    {
        return StringTable.GetString(1522936349);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.PauseAfter;
    }

    public override Boolean IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.atzc;
    }

    public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
    {
        // Depths 31, 32 and 23 wrap the node's weight in a NumericValue with second argument 14,
        // 15 and 2 respectively; any other depth throws the error ErrorFactory builds.
        switch (node.GetDepth())
        {
            case 31:
                return new NumericValue(node.GetWeight(), 14);

            case 32:
                return new NumericValue(node.GetWeight(), 15);

            case 23:
                return new NumericValue(node.GetWeight(), 2);

            default:
                throw ErrorFactory.azbe(node.GetDepth());
        }
    }
}
