/*
 * Maps the five Rest values to and from keyword strings; both directions use the same StringTable
 * entries, so ToString output parses back to its value.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class RestTypeNameMap : EnumConverterBase<Rest>
{
    public RestTypeNameMap() {}

    public override string ToString(Rest a)
    {
        switch (a)
        {
            case Rest.XWeak:
                return StringTable.GetString(1522939456);

            case Rest.Weak:
                return StringTable.GetString(1522939447);

            case Rest.Medium:
                return StringTable.GetString(1522928250);

            case Rest.Strong:
                return StringTable.GetString(1522939448);

            case Rest.XStrong:
                return StringTable.GetString(1522939439);

            // Any value outside the five named members throws ArgumentException.
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string a, out Rest b)
    {
        // Input is lower-cased under current culture rules before matching. Null input throws from
        // ToLower, and unmatched text throws ArgumentException, so every return that happens is
        // true.
        string c = a.ToLower();

        if (c == StringTable.GetString(1522939456))
        {
            b = Rest.XWeak;
            return true;
        }

        if (c == StringTable.GetString(1522939447))
        {
            b = Rest.Weak;
            return true;
        }

        if (c == StringTable.GetString(1522928250))
        {
            b = Rest.Medium;
            return true;
        }

        if (c == StringTable.GetString(1522939448))
        {
            b = Rest.Strong;
            return true;
        }

        if (c == StringTable.GetString(1522939439))
        {
            b = Rest.XStrong;
            return true;
        }

        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
