/*
 * Converts between string names and integer codes for line styles, property types and
 * header/footer types. The first two use NameCodeTable lookups filled once in the static
 * constructor and shared by all callers. Header/footer types use direct comparisons instead, so
 * that one code can have two spellings and formatting can choose a spelling through the isTitle
 * flag.
 */
using System;
using ZenbeMex;
using ZenbeMex.Properties;

internal sealed class StyleNameTables
{
    /// <summary>
    /// Written only by the static constructor.
    /// </summary>
    static readonly NameCodeTable lineStyles;
    static readonly NameCodeTable propertyTypes;
    static StyleNameTables()
    {
        lineStyles = new NameCodeTable();
        propertyTypes = new NameCodeTable();
        // The 26 line-style codes lie between 1 and 27 and are added out of order; code 4 has no
        // entry.
        lineStyles.Add(StringTable2.Lookup(-2076650394), 1);
        lineStyles.Add(StringTable2.Lookup(-2076650351), 2);
        lineStyles.Add(StringTable2.Lookup(-2076650365), 3);
        lineStyles.Add(StringTable2.Lookup(-2076650307), 6);
        lineStyles.Add(StringTable2.Lookup(-2076650322), 7);
        lineStyles.Add(StringTable2.Lookup(-2076650274), 5);
        lineStyles.Add(StringTable2.Lookup(-2076650290), 27);
        lineStyles.Add(StringTable2.Lookup(-2076650243), 22);
        lineStyles.Add(StringTable2.Lookup(-2076650269), 8);
        lineStyles.Add(StringTable2.Lookup(-2076649710), 9);
        lineStyles.Add(StringTable2.Lookup(-2076649728), 26);
        lineStyles.Add(StringTable2.Lookup(-2076649674), 10);
        lineStyles.Add(StringTable2.Lookup(-2076649692), 11);
        lineStyles.Add(StringTable2.Lookup(-2076649654), 12);
        lineStyles.Add(StringTable2.Lookup(-2076649608), 13);
        lineStyles.Add(StringTable2.Lookup(-2076649620), 14);
        lineStyles.Add(StringTable2.Lookup(-2076649582), 15);
        lineStyles.Add(StringTable2.Lookup(-2076649600), 16);
        lineStyles.Add(StringTable2.Lookup(-2076649548), 17);
        lineStyles.Add(StringTable2.Lookup(-2076649510), 18);
        lineStyles.Add(StringTable2.Lookup(-2076649528), 19);
        lineStyles.Add(StringTable2.Lookup(-2076649476), 20);
        lineStyles.Add(StringTable2.Lookup(-2076649492), 21);
        lineStyles.Add(StringTable2.Lookup(-2076649966), 23);
        lineStyles.Add(StringTable2.Lookup(-2076649980), 24);
        lineStyles.Add(StringTable2.Lookup(-2076649942), 25);
        // Property types use codes 0 to 4, one name each.
        propertyTypes.Add(StringTable2.Lookup(-2076955947), 3);
        propertyTypes.Add(StringTable2.Lookup(-2076985968), 2);
        propertyTypes.Add(StringTable2.Lookup(-2076649889), 1);
        propertyTypes.Add(StringTable2.Lookup(-2076986024), 0);
        propertyTypes.Add(StringTable2.Lookup(-2076649898), 4);
    }
    public StyleNameTables()
    { }
    /// <summary>
    /// Converts a string to a line style enum value.
    /// </summary>
    internal static int ParseLineStyle(string str)
    {
        return lineStyles.GetCode(str);
    }
    /// <summary>
    /// Converts a line style enum value to its string.
    /// </summary>
    internal static string FormatLineStyle(ZenbeMex.LineStyle eValue)
    {
        // The enum is cast to int, so its numeric values must equal the codes registered above.
        return lineStyles.GetName((int)eValue);
    }
    internal static int ParsePropertyType(string str)
    {
        return propertyTypes.GetCode(str);
    }
    internal static string FormatPropertyType(PropertyType eValue)
    {
        // Same cast rule as FormatLineStyle: the enum values must equal the property-type codes.
        return propertyTypes.GetName((int)eValue);
    }
    /// <summary>
    /// Converts string to value of <see cref="HeaderFooterType"/>.
    /// </summary>
    /// <param name="value">String representation of a value of HeaderFooterType type.</param>
    /// <returns>Enum value of HeaderFooterType type, or int.MinValue if the string is not known.</returns>
    internal static int ParseHeaderFooterType(string value)
    {
        // Comparisons use string ==, which is ordinal and case-sensitive. Codes 1 and 3 each
        // accept two spellings, and a null or unmatched value gives int.MinValue.
        if (value != null)
        {
            if (value == StringTable2.Lookup(-2076621048))
                return 0;
            if (value == StringTable2.Lookup(-2076621026) || value == StringTable2.Lookup(-2076621020))
                return 1;
            if (value == StringTable2.Lookup(-2076621013))
                return 2;
            if (value == StringTable2.Lookup(-2076620999) || value == StringTable2.Lookup(-2076620986))
                return 3;
            if (value == StringTable2.Lookup(-2076620971))
                return 4;
            if (value == StringTable2.Lookup(-2076620937))
                return 5;
        }
        return int.MinValue;
    }
    /// <summary>
    /// Converts a value of <see cref="HeaderFooterType"/> to its string.
    /// </summary>
    internal static string FormatHeaderFooterType(HeaderFooterType eValue, bool isTitle)
    {
        // Outputs reuse the parse strings. With isTitle true, FooterPrimary yields the string that
        // parses to 2; with isTitle false it yields the first string that parses to 3. HeaderEven
        // and FooterEven use the second spellings of 1 and 3.
        switch (eValue)
        {
            case HeaderFooterType.FooterPrimary:
                return isTitle ? StringTable2.Lookup(-2076621013) : StringTable2.Lookup(-2076620999);
            case HeaderFooterType.HeaderEven:
                return StringTable2.Lookup(-2076621020);
            case HeaderFooterType.HeaderFirst:
                return StringTable2.Lookup(-2076620971);
            case HeaderFooterType.FooterEven:
                return StringTable2.Lookup(-2076620986);
            case HeaderFooterType.FooterFirst:
                return StringTable2.Lookup(-2076620937);
            default:
                // Any value not matched above lands here and yields the 0 string or the first 1
                // string, depending on isTitle.
                return isTitle ? StringTable2.Lookup(-2076621048) : StringTable2.Lookup(-2076621026);
        }
    }
}
