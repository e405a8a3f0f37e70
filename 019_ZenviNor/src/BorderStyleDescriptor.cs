/*
 * Expands a border-style value of one to four parts into exactly four values and writes each one
 * to the sink as its own declaration, all with the same importance flag. The keyword, value type
 * and IsConstant members identify the property to the resolver.
 */
using System;

internal sealed class BorderStyleDescriptor : PropertyWriterBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514507);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.BorderStyle;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
    {
        // The expansion follows the CSS four-side shorthand pattern: one value a becomes a a a a,
        // two values a b become a b a b, and three values a b c become a b c b.
        var values = ChildCollector.Collect(value);

        switch (values.Count)
        {
            // Four or more values are left as they are, so the count check below sees the raw
            // count.
            default:
                break;
            case 1:
                {
                    values.Add(values[0]);
                    values.Add(values[0]);
                    values.Add(values[0]);
                    break;
                }

            case 2:
                {
                    values.Add(values[0]);
                    values.Add(values[1]);
                    break;
                }

            case 3:
                {
                    values.Add(values[1]);
                    break;
                }
        }

        // A fifth value means too many parts, and the exception is built from that extra value.
        if (values.Count > 4)
        {
            throw FromIdentifier(values[4]);
        }

        // The four values are written in a fixed order, index 0 to 3, each under its own encoded
        // property key.
        sink.WriteFile(ResourceStrings2.GetString(-923514186), values[0], important);
        sink.WriteFile(ResourceStrings2.GetString(-923514225), values[1], important);
        sink.WriteFile(ResourceStrings2.GetString(-923514266), values[2], important);
        sink.WriteFile(ResourceStrings2.GetString(-923514244), values[3], important);
    }
}
