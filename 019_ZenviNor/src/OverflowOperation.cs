/*
 * Writes the overflow property by expanding one or two values into two output properties, named by
 * resource strings.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class OverflowOperation : PropertyWriterBase
{
    [SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513541);
    }

    [SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.Overflow;
    }

    [SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override void ApplyBorder(StyleResolver expectedCoordinateCodes, IFileSink entityNode, IValueAccessor value, bool invariant)
    {
        IList<IValueAccessor> list2 = ChildCollector.Collect(value);
        // More than two values is an error, reported against the third value.
        if (list2.Count > 2)
        {
            throw FromIdentifier(list2[2]);
        }
        // A single value is duplicated. One value v writes v to both properties, and two values a
        // and b write a, then b.
        if (list2.Count == 1)
        {
            list2.Add(list2[1 - 1]);
        }
        entityNode.WriteFile(ResourceStrings2.GetString(-923511391), list2[1 - 1], invariant);
        entityNode.WriteFile(ResourceStrings2.GetString(-923511376), list2[2 - 1], invariant);
    }
}
