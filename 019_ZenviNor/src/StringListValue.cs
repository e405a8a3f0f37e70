/*
 * Reads a coded value in one of three ways: as the shared null marker, as a list of strings when
 * its code is 2, or as neither. In the last case IsNull is false and Values returns null.
 */
using System.Collections.Generic;

internal sealed class StringListValue : TypedWrapper
{
    private readonly bool isNull;
    private readonly IList<string> values;

    private StringListValue(CodedValue value)
        : base(value)
    {
        // The null check applies only when IsCodeTwentyThree holds, and it leaves values null.
        if (IsCodeTwentyThree() && ReferenceEquals(StyleCatalog.Primitives2.NullValue, value))
        {
            isNull = true;
            return;
        }

        if (value.GetCode() == 2)
        {
            values = new List<string>();
            foreach (KeyedPropertyBase item in (NodeList)value)
            {
                values.Add(item.GetStringValue());
            }
        }
    }

    internal static StringListValue Create(CodedValue value)
    {
        return new StringListValue(value);
    }

    public bool IsNull()
    {
        return isNull;
    }

    public IList<string> Values()
    {
        return values;
    }
}
