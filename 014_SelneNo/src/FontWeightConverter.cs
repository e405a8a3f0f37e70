/*
 * Maps the four FontWeight values Bold, Bolder, Lighter and Normal to and from keyword strings in
 * the string table, using the same string for each value in both directions.
 */
using Aspose.Css.Model.Type;
using System;


internal sealed class FontWeightConverter : EnumConverterBase<FontWeight>
{
    public FontWeightConverter()
    {
    }

    /// <summary>
    /// Any FontWeight value other than these four throws ArgumentException.
    /// </summary>
    public override string ToString(FontWeight weight)
    {
        switch (weight)
        {
            case FontWeight.Bold:
                return StringTable.GetString(1522941617);
            case FontWeight.Bolder:
                return StringTable.GetString(1522941626);
            case FontWeight.Lighter:
                return StringTable.GetString(1522941609);
            case FontWeight.Normal:
                return StringTable.GetString(1522927038);
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }


    /// <summary>
    /// Lower-cases the input with the invariant culture before comparing. A null text throws from
    /// ToLowerInvariant, and an unmatched word throws ArgumentException, so this method never
    /// returns false.
    /// </summary>
    public override bool TryParse(string text, out FontWeight weight)
    {
        string value = text.ToLowerInvariant();
        if (value == StringTable.GetString(1522941617))
        {
            weight = FontWeight.Bold;
            return true;
        }

        if (value == StringTable.GetString(1522941626))
        {
            weight = FontWeight.Bolder;
            return true;
        }

        if (value == StringTable.GetString(1522941609))
        {
            weight = FontWeight.Lighter;
            return true;
        }

        if (value == StringTable.GetString(1522927038))
        {
            weight = FontWeight.Normal;
            return true;
        }

        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
