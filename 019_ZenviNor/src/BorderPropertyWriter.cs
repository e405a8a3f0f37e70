/*
 * Expands a border colour value of one to four parts into four separate property writes. It
 * follows the usual shorthand rule for filling in the missing parts.
 */
using System.Collections.Generic;

internal sealed class BorderPropertyWriter : PropertyWriterBase
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514483);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.BorderColor;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
    {
        IList<IValueAccessor> values = ChildCollector.Collect(value);
        // A fifth part is rejected with an error built from that part's short value.
        if (values.Count > 4)
            throw FromShort(values[4].GetShortValue());
        // Missing parts are copied from earlier ones. One value v becomes v,v,v,v. Two values a,b
        // become a,b,a,b. Three values a,b,c become a,b,c,b.
        switch (values.Count)
        {
            case 1:
                values.Add(values[0]);
                values.Add(values[0]);
                values.Add(values[0]);
                break;
            case 2:
                values.Add(values[0]);
                values.Add(values[1]);
                break;
            case 3:
                values.Add(values[1]);
                break;
        }
        // The list now holds exactly four values, written in order to four property names.
        sink.WriteFile(ResourceStrings2.GetString(-923514616), values[0], important);
        sink.WriteFile(ResourceStrings2.GetString(-923514143), values[1], important);
        sink.WriteFile(ResourceStrings2.GetString(-923514120), values[2], important);
        sink.WriteFile(ResourceStrings2.GetString(-923514146), values[3], important);
    }
}
