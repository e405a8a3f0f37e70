/*
 * Converts DateTime values to and from JSON strings using an optional custom format, a culture and
 * one DateTimeStyles value shared by both directions. Writing formats the value after converting
 * it to UTC when the styles ask for universal time. Reading accepts null, date or string tokens
 * and parses strings with ParseExact when a format is set, otherwise with Parse.
 */
using System;
using System.Globalization;

internal sealed class DateTimeJsonConverter : DateTimeTypeSelector
{
    private string _dateFormat;
    private DateTimeStyles _dateTimeStyles = DateTimeStyles.RoundtripKind;
    private CultureInfo _culture;

    public DateTimeStyles GetDateTimeStyles()
    {
        return _dateTimeStyles;
    }

    public void SetDateTimeStyles(DateTimeStyles value)
    {
        _dateTimeStyles = value;
    }

    public string FormatString
    {
        get { return _dateFormat ?? string.Empty; }
        // Values for which KeyComparisons.pyr holds are stored as null, and the getter reports
        // null as an empty string, so writing falls back to the default format.
        set { _dateFormat = KeyComparisons.pyr(value) ? null : value; }
    }

    public CultureInfo GetCulture()
    {
        // Without an explicit culture the current thread culture is used, read anew at each call.
        return _culture ?? CultureInfo.CurrentCulture;
    }

    public void SetCulture(CultureInfo value)
    {
        _culture = value;
    }

    public override void hkz(JsonWriter writer, object value, JsonSerializer iserializer)
    {
        string text;

        if (value is DateTime dateTime)
        {
            // Either AdjustToUniversal or AssumeUniversal alone is enough to convert to UTC before
            // formatting.
            if ((_dateTimeStyles & DateTimeStyles.AdjustToUniversal) == DateTimeStyles.AdjustToUniversal
                || (_dateTimeStyles & DateTimeStyles.AssumeUniversal) == DateTimeStyles.AssumeUniversal)
            {
                dateTime = dateTime.ToUniversalTime();
            }

            text = dateTime.ToString(_dateFormat ?? StringTable.DecodeString(2109239298), GetCulture());
        }
        else
        {
            throw new Newtonsoft.Json.JsonSerializationException(KeyComparisons.pyr(StringTable.DecodeString(2109239343), CultureInfo.InvariantCulture, NullableHelper.mpk(value)));
        }
        writer.iuk(text);
    }

    public override object hkz(JsonReader reader, Type objectType, object existingValue, JsonSerializer iserializer)
    {
        bool nullable = NullableHelper.mpl(objectType);
        if (reader.lwx() == Newtonsoft.Json.JsonToken.Null)
        {
            // A null token is an error when NullableHelper.mpl returned false for the target type.
            if (!nullable)
            {
                throw Newtonsoft.Json.JsonSerializationException.aoro(reader, KeyComparisons.pyr(StringTable.DecodeString(2109240045), CultureInfo.InvariantCulture, objectType));
            }

            return null;
        }

        if (reader.lwx() == Newtonsoft.Json.JsonToken.Date)
        {
            return reader.lwx();
        }

        if (reader.lwx() != Newtonsoft.Json.JsonToken.String)
        {
            throw Newtonsoft.Json.JsonSerializationException.aoro(reader, KeyComparisons.pyr(StringTable.DecodeString(2109241226), CultureInfo.InvariantCulture, reader.lwx()));
        }

        string dateText = reader.lwx()?.ToString();

        // Text for which pyr holds becomes null only for such nullable targets; otherwise it still
        // goes to parsing.
        if (KeyComparisons.pyr(dateText) && nullable)
        {
            return null;
        }

        if (!KeyComparisons.pyr(_dateFormat))
        {
            // The same styles used for writing are applied when parsing, so with AdjustToUniversal
            // the parsed value is converted to UTC.
            return DateTime.ParseExact(dateText, _dateFormat, GetCulture(), _dateTimeStyles);
        }

        return DateTime.Parse(dateText, GetCulture(), _dateTimeStyles);
    }
}
