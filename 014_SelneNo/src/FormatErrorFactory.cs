using System;
using System.Text;

/// <summary>
/// The exception extensions class.
/// </summary>
[Tag]
internal sealed class FormatErrorFactory
{
    /// <summary>
    /// Creates exception that indicates unsupported document format.
    /// </summary>
    /// <param name="availableFormats">Available document formats.</param>
    /// <returns>Returns exception for unsupported document format.</returns>
    public DecodeException CreateFormatError(CadFormat availableFormats)
    {
        // This message receives both the raw flags value and the list of matching formats. The
        // save-format message below receives only the list.
        string formats = GetCaEnum(availableFormats);
        return new DecodeException(string.Format(StringDecoder.DecodeString(312958484), availableFormats, formats));
    }

    /// <summary>
    /// Creates exception that indicates unsupported document save format.
    /// </summary>
    /// <param name="availableFormats">Available document processing formats.</param>
    /// <returns>Returns exception for unsupported document save format.</returns>
    public DecodeException CreateUnknownFormatError(CadFormat availableFormats)
    {
        string formats = GetCaEnum(availableFormats);
        return new DecodeException(string.Format(StringDecoder.DecodeString(312959441), formats));
    }

    private static string GetCaEnum(CadFormat availableFormats)
    {
        var formats = new StringBuilder();

        var bimTypes = (CadFormat[])Enum.GetValues(typeof(CadFormat));
        foreach (var bimType in bimTypes)
        {
            // A member is listed when it shares any bit with availableFormats. A matching member
            // other than Dwg, Dxf, Dgn or Ifc throws NotSupportedException, so a new enum member
            // needs a case here.
            if (((int)bimType & (int)availableFormats) > 0)
            {
                string format;
                switch (bimType)
                {
                    case CadFormat.Dwg:
                        format = DwgNameTable.JoinNames();
                        break;
                    case CadFormat.Dxf:
                        format = KeywordTable.JoinValues();
                        break;
                    case CadFormat.Dgn:
                        format = StringDecoder.DecodeString(312959399);
                        break;
                    case CadFormat.Ifc:
                        format = NameRegistry.JoinNames();
                        break;
                    default:
                        throw new NotSupportedException();
                }

                // Every entry starts with its own ", " separator.
                formats.AppendFormat(", '{0}' - {1}", bimType, format);
            }
        }

        if (formats.Length >= 2)
        {
            formats.Remove(0, 2);
        }

        return formats.ToString();
    }
}
