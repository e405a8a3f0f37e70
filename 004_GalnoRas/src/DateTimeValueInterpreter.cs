/*
 * Converts metadata values between strings and DateTime using one fixed format given at
 * construction. Longer strings are cut to the format's length before exact parsing. Both
 * directions return null when the input type doesn't match or parsing fails.
 */
using GalnoRas.Metadata.Common;
using System;
using System.Globalization;

class DateTimeValueInterpreter : ValueInterpreter
{
    private readonly string _format;

    internal DateTimeValueInterpreter(string format)
    {
        _format = format;
    }

    public override MetadataPropertyType InterpretedValueType
    {
        get
        {
            return MetadataPropertyType.DateTime;
        }
    }

    internal override PropertyValue ConvertToInterpretedValue(PropertyValue value)
    {
        if (value.Type == MetadataPropertyType.String)
        {
            string str = this.CutOffSuffix((string)value.RawValue);
            DateTime time;
            // A null provider means the current culture's date settings, the same ones ToString
            // uses when converting back.
            if (DateTime.TryParseExact(str, _format, null, DateTimeStyles.None, out time))
            {
                return new PropertyValue(time);
            }
        }

        return null;
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue value)
    {
        if (value.Type == MetadataPropertyType.DateTime)
        {
            return new PropertyValue(((DateTime)value.RawValue).ToString(_format));
        }

        return null;
    }

    private string CutOffSuffix(string str)
    {
        // For example, a 10-character format with 14-character input keeps only the first 10
        // characters.
        if (str.Length > _format.Length)
        {
            return str.Substring(0, _format.Length);
        }

        return str;
    }
}
