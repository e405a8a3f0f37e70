/*
 * Builds CadException instances whose messages name the formats involved, using resource-string
 * templates. JoinFormatNames walks every member of the CadFileFormat2 enum. For each member
 * flagged in the argument, it appends that member with its supported names, taken from the
 * matching registry or resource string.
 */
using System;
using System.Text;

using ZenviNor.CadExceptions.ImageFormats;

internal sealed class ExceptionFactory2
{
    public CadException CreateInvalidFormat(CadFileFormat2 format)
    {
        string names = JoinFormatNames(format);
        return new CadException(string.Format(ResourceStrings2.GetString(-923322009), format, names));
    }
    
    public CadException CreateNotSupported(CadFileFormat2 format)
    {
        string names = JoinFormatNames(format);
        // This template is filled with the joined names only, while CreateInvalidFormat also
        // passes the format value itself.
        return new CadException(string.Format(ResourceStrings2.GetString(-923322078), names));
    }

    private static string JoinFormatNames(CadFileFormat2 format)
    {
        StringBuilder builder = new StringBuilder();
        foreach (CadFileFormat2 value in Enum.GetValues(typeof(CadFileFormat2)))
        {
            // A member is appended when it shares any bit with format, so Dwg | Dxf yields an
            // entry for each; a member whose value is zero never is.
            if ((format & value) > 0)
            {
                string names;
                switch (value)
                {
                    case CadFileFormat2.Dwg:
                        names = NameRegistry3.JoinSupportedNames();
                        break;
                    case CadFileFormat2.Dxf:
                        names = NameRegistry.JoinValues();
                        break;
                    case CadFileFormat2.Dgn:
                        names = ResourceStrings2.GetString(-923321624);
                        break;
                    case CadFileFormat2.Plt:
                        names = ResourceStrings2.GetString(-923321601);
                        break;
                    case CadFileFormat2.Ifc:
                        names = IfcSchemaVersionRegistry.JoinVersionNames();
                        break;
                    default:
                        // Formats without a name list still get an entry, with an empty names
                        // part.
                        names = string.Empty;
                        break;
                }
                builder.AppendFormat(ResourceStrings2.GetString(-923321652), value, names);
            }
        }
        // Takes four characters off the end, which assumes the last entry ends in a four-character
        // separator. With no match the builder is empty and is left as it is.
        if (builder.Length >= 4)
        {
            builder.Length -= 4;
        }
        return builder.ToString();
    }
}
