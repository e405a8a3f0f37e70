/*
 * Resolves the border-spacing property into a list of exactly two values. ResolveType walks the
 * value and its chain of first children and resolves each one through the base resolver. It
 * rejects an indexed or numeric value whose wwq result is below zero, repeats a single value and
 * throws when a third value appears.
 */
using System.Collections.Generic;

/// <summary>
/// https://developer.mozilla.org/en-US/docs/Web/CSS/border-spacing
/// </summary>
internal sealed class BorderSpacingParser : AbstractTypeResolver
{
    public BorderSpacingParser()
    {
    }

    public override string GetPropertyName()
    {
        return StringTable.GetString(1522937710);
    }

    public override CssProperty2 GetPropertyId()
    {
        return CssProperty2.BorderSpacing;
    }

    public override bool IsRepeatable()
    {
        return true;
    }

    public override ValueCodeBase CreateInitialValue()
    {
        ValueList val = new ValueList();
        val.ckhk(CssValues.CssValueSet.atzc);
        return val;
    }

    public override ValueCodeBase ResolveType(INodeTree value, StyleResolver context)
    {
        var items = new List<ValueCodeBase>();
        do
        {
            var val = base.ResolveType(value, context);
            var val2 = val as ColorData;
            if (val2 != null)
            {
                if (val2 is IndexedValue2 || val2 is NumericValue)
                {
                    if (val2.wwq(val2.abgv()) < 0f)
                    {
                        throw ErrorFactory.azbg(val2.qsc());
                    }
                }
            }

            items.Add(val);
            value = value.GetFirstChild();
        } while (value != null);

        // One value covers both directions, so it is repeated: 5px becomes the pair 5px 5px.
        if (items.Count == 1)
        {
            items.Add(items[0]);
        }

        // The error carries the text of the first value past the second.
        if (items.Count > 2)
        {
            throw dihg(items[2].ToString());
        }

        return new ValueList(items);
    }
}
