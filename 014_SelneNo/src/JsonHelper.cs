using System;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Provides methods for converting between .NET types and JSON.
/// </summary>
internal static class JsonHelper
{
    /// <summary>
    /// Static and shared by every caller in the process. The setter stores the given factory
    /// reference as is, and the getter returns it unchanged.
    /// </summary>
    private static IFactory<SerializerOptions> _defaultSettings;
    /// <summary>
    /// These literals are read from the string table once, when the type is first used. Every
    /// overload that emits true, false or null returns these same instances.
    /// </summary>
    public static readonly string TrueLiteral = StringTable.GetString(1522945741);
    public static readonly string FalseLiteral = StringTable.GetString(1522691573);
    public static readonly string NullLiteral = StringTable.GetString(1522930163);
    public static readonly string UndefinedLiteral = StringTable.GetString(1522671628);
    public static readonly string NaNLiteral = StringTable.GetString(1523562734);
    public static readonly string PositiveInfinityLiteral = StringTable.GetString(1523562719);
    public static readonly string NegativeInfinityLiteral = StringTable.GetString(1522559496);

    /// <summary>
    /// Gets or sets a factory that creates the default <see cref="SerializerOptions" />.
    /// </summary>
    public static IFactory<SerializerOptions> Settings
    {
        get => _defaultSettings;
        set => _defaultSettings = value;
    }

    /// <summary>
    /// Converts the <see cref="T:System.DateTime" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.DateTime"/>.</returns>
    public static string ToJsonLiteral(DateTime value)
    {
        // Uses ISO date format and round-trip kind handling. Use the three-argument overload for
        // any other combination.
        return ToJsonLiteral(value, DateHandlingMode.IsoDateFormat, DateParseMode.RoundtripKind);
    }

    /// <summary>
    /// Converts the <see cref="T:System.DateTime" /> to its JSON string representation using the <see cref="DateHandlingMode" /> specified.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="format">The format the date will be converted to.</param>
    /// <param name="timeZoneHandling">The time zone handling when the date is converted to a string.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.DateTime"/>.</returns>
    public static string ToJsonLiteral(DateTime value, DateHandlingMode format, DateParseMode timeZoneHandling)
    {
        // The kind is converted before writing, so the text reflects timeZoneHandling and not the
        // kind of the incoming value. The capacity of 64 is only the writer's starting size, not a
        // limit.
        DateTime value2 = XmlDateTimeHelper.ConvertKind(value, timeZoneHandling);
        using (StringWriter stringWriter = StringHelper.CreateInvariantWriter(64))
        {
            // A date has no native JSON form, so it is always written as a quoted string. The two
            // quote writes must bracket the date text.
            stringWriter.Write('"');
            // The invariant culture keeps digits and separators the same on every machine.
            XmlDateTimeHelper.WriteDateTime(stringWriter, value2, format, null, CultureInfo.InvariantCulture);
            stringWriter.Write('"');
            return stringWriter.ToString();
        }
    }

    /// <summary>
    /// Converts the <see cref="T:System.Boolean" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Boolean"/>.</returns>
    public static string ToJsonLiteral(bool value)
    {
        return value ? TrueLiteral : FalseLiteral;
    }

    /// <summary>
    /// Converts the <see cref="T:System.Char" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Char"/>.</returns>
    public static string ToJsonLiteral(char value)
    {
        // A char is treated as a one-character string, so it gets the same escaping and '"'
        // quoting as a string.
        return ToJsonLiteral(char.ToString(value));
    }

    /// <summary>
    /// Converts the <see cref="T:System.Enum" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Enum"/>.</returns>
    public static string ToJsonLiteral(Enum value)
    {
        // The result is the enum formatted with the format string from the table. No quotes are
        // added here.
        return value.ToString(StringTable.GetString(1522990303));
    }

    /// <summary>
    /// Converts the <see cref="T:System.Int32" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Int32"/>.</returns>
    public static string ToJsonLiteral(int value)
    {
        // A null format with the invariant culture gives plain digits with a leading '-' for
        // negatives, whatever the current culture is.
        return value.ToString(null, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the <see cref="T:System.Int16" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Int16"/>.</returns>
    public static string ToJsonLiteral(short value)
    {
        return value.ToString(null, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the <see cref="T:System.UInt16" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.UInt16"/>.</returns>
    [CLSCompliant(false)]
    public static string ToJsonLiteral(ushort value)
    {
        return value.ToString(null, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the <see cref="T:System.UInt32" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.UInt32"/>.</returns>
    [CLSCompliant(false)]
    public static string ToJsonLiteral(uint value)
    {
        return value.ToString(null, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the <see cref="T:System.Int64" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Int64"/>.</returns>
    public static string ToJsonLiteral(long value)
    {
        return value.ToString(null, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the <see cref="T:System.UInt64" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.UInt64"/>.</returns>
    [CLSCompliant(false)]
    public static string ToJsonLiteral(ulong value)
    {
        return value.ToString(null, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the <see cref="T:System.Single" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Single"/>.</returns>
    public static string ToJsonLiteral(float value)
    {
        // If the formatted text has no '.', 'E' or 'e', the table suffix is appended so that an
        // integral float still reads back as a float. NaN and infinities are never suffixed.
        return EnsureDecimalPlace(value, value.ToString(StringTable.GetString(1522989294), CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Same text as the public overload. HandleNonFinite then decides how NaN and infinities
    /// appear.
    /// </summary>
    internal static string ToJsonLiteral(float value, FloatFormat floatFormatHandling, char quoteChar, bool nullable)
    {
        return HandleNonFinite(value, EnsureDecimalPlace(value, value.ToString(StringTable.GetString(1522989294), CultureInfo.InvariantCulture)), floatFormatHandling, quoteChar, nullable);
    }

    /// <summary>
    /// A float argument widens to double here without changing NaN or infinity. The rules: Symbol
    /// mode, or any finite value, returns text unchanged. DefaultValue mode returns the null
    /// literal for nullable targets and a table string otherwise. Any other mode wraps the
    /// non-finite text in quoteChar.
    /// </summary>
    private static string HandleNonFinite(double value, string text, FloatFormat floatFormatHandling, char quoteChar, bool nullable)
    {
        if (floatFormatHandling == FloatFormat.Symbol || (!double.IsInfinity(value) && !double.IsNaN(value)))
        {
            return text;
        }

        if (floatFormatHandling == FloatFormat.DefaultValue)
        {
            return (!nullable) ? StringTable.GetString(1522677724) : NullLiteral;
        }

        // char + string concatenates as text, so with '"' the result is the symbol inside double
        // quotes.
        return quoteChar + text + quoteChar;
    }

    /// <summary>
    /// Converts the <see cref="T:System.Double" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Double"/>.</returns>
    public static string ToJsonLiteral(double value)
    {
        return EnsureDecimalPlace(value, value.ToString(StringTable.GetString(1522989294), CultureInfo.InvariantCulture));
    }

    internal static string ToJsonLiteral(double value, FloatFormat floatFormatHandling, char quoteChar, bool nullable)
    {
        return HandleNonFinite(value, EnsureDecimalPlace(value, value.ToString(StringTable.GetString(1522989294), CultureInfo.InvariantCulture)), floatFormatHandling, quoteChar, nullable);
    }

    /// <summary>
    /// The value is checked before the text, so the symbol text for NaN or infinity never gets the
    /// suffix. Text that already has an exponent is also left alone.
    /// </summary>
    private static string EnsureDecimalPlace(double value, string text)
    {
        return (double.IsNaN(value) || double.IsInfinity(value) || text.IndexOf('.') != -1 || text.IndexOf('E') != -1 || text.IndexOf('e') != -1) ? text : text + StringTable.GetString(1522883101);
    }

    /// <summary>
    /// Used only for decimal, which has no NaN or infinity, so only the '.' check is needed here.
    /// </summary>
    private static string EnsureDecimalPlace(string text)
    {
        return (text.IndexOf('.') == -1) ? text + StringTable.GetString(1522883101) : text;
    }

    /// <summary>
    /// Converts the <see cref="T:System.Byte" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Byte"/>.</returns>
    public static string ToJsonLiteral(byte value)
    {
        return value.ToString(null, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the <see cref="T:System.SByte" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.SByte"/>.</returns>
    [CLSCompliant(false)]
    public static string ToJsonLiteral(sbyte value)
    {
        return value.ToString(null, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the <see cref="T:System.Decimal" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Decimal"/>.</returns>
    public static string ToJsonLiteral(decimal value)
    {
        // The decimal's own scale is kept. Only text without a '.' gets the suffix.
        return EnsureDecimalPlace(value.ToString(null, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts the <see cref="T:System.Guid" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Guid"/>.</returns>
    public static string ToJsonLiteral(Guid value)
    {
        return ToJsonLiteral(value, '"');
    }

    /// <summary>
    /// The Guid format comes from the table. Unlike the string overload, quoteChar is not
    /// restricted here; any char is used as the delimiter.
    /// </summary>
    internal static string ToJsonLiteral(Guid value, char quoteChar)
    {
        string text = value.ToString(StringTable.GetString(1522990303), CultureInfo.InvariantCulture);
        string text2 = quoteChar.ToString(CultureInfo.InvariantCulture);

        return text2 + text + text2;
    }

    /// <summary>
    /// Converts the <see cref="T:System.TimeSpan" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.TimeSpan"/>.</returns>
    public static string ToJsonLiteral(TimeSpan value)
    {
        return ToJsonLiteral(value, '"');
    }

    internal static string ToJsonLiteral(TimeSpan value, char quoteChar)
    {
        // TimeSpan.ToString() uses the culture-independent constant format. The text then goes
        // through string escaping, so quoteChar must be '"' or '\'' or an ArgumentException is
        // thrown.
        return ToJsonLiteral(value.ToString(), quoteChar);
    }

    /// <summary>
    /// Converts the <see cref="T:System.Uri" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Uri"/>.</returns>
    public static string ToJsonLiteral(Uri value)
    {
        // A null Uri becomes the unquoted null literal. The internal overload below does no null
        // check and reads OriginalString directly.
        if (value == null)
        {
            return NullLiteral;
        }

        return ToJsonLiteral(value, '"');
    }

    internal static string ToJsonLiteral(Uri value, char quoteChar)
    {
        // OriginalString keeps the text exactly as it was given, not Uri's normalized form.
        return ToJsonLiteral(value.OriginalString, quoteChar);
    }

    /// <summary>
    /// Converts the <see cref="T:System.String" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.String"/>.</returns>
    public static string ToJsonLiteral(string value)
    {
        return ToJsonLiteral(value, '"');
    }

    /// <summary>
    /// Converts the <see cref="T:System.String" /> to its JSON string representation using the given delimiter.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="quoteChar">The string delimiter character.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.String"/>.</returns>
    public static string ToJsonLiteral(string value, char quoteChar)
    {
        return ToJsonLiteral(value, quoteChar, ReferenceLoopMode.Default);
    }

    /// <summary>
    /// Converts the <see cref="T:System.String" /> to its JSON string representation using the <see cref="ReferenceLoopMode" /> specified.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="quoteChar">The string delimiter character.</param>
    /// <param name="stringEscapeHandling">The string escape handling.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.String"/>.</returns>
    public static string ToJsonLiteral(string value, char quoteChar, ReferenceLoopMode stringEscapeHandling)
    {

        // Only double and single quotes are accepted as delimiters. Any other char throws
        // ArgumentException before any escaping is done.
        switch (quoteChar)
        {
            case '"':
            case '\'':
                return JsonStringEscaper.EscapeString(value, quoteChar, true, stringEscapeHandling);
            default:
                throw new ArgumentException(StringTable.GetString(1523562703), StringTable.GetString(1523562649));
        }
    }

    /// <summary>
    /// Converts the <see cref="T:System.Object" /> to its JSON string representation.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A JSON string representation of the <see cref="T:System.Object"/>.</returns>
    public static string ToJsonLiteral(object value)
    {
        // Checked first because GetType below needs an instance.
        if (value == null)
        {
            return NullLiteral;
        }

        // Each cast unboxes to the exact type whose code matched. DBNull maps to the null literal.
        // Any type with no case here falls through to the ArgumentException that names that type.
        switch (TypeCodeResolver.GetDbType(value.GetType()))
        {
            case TypeCodeKind.String:
                return ToJsonLiteral((string)value);
            case TypeCodeKind.Char:
                return ToJsonLiteral((char)value);
            case TypeCodeKind.Boolean:
                return ToJsonLiteral((bool)value);
            case TypeCodeKind.SByte:
                return ToJsonLiteral((sbyte)value);
            case TypeCodeKind.Int16:
                return ToJsonLiteral((short)value);
            case TypeCodeKind.UInt16:
                return ToJsonLiteral((ushort)value);
            case TypeCodeKind.Int32:
                return ToJsonLiteral((int)value);
            case TypeCodeKind.Byte:
                return ToJsonLiteral((byte)value);
            case TypeCodeKind.UInt32:
                return ToJsonLiteral((uint)value);
            case TypeCodeKind.Int64:
                return ToJsonLiteral((long)value);
            case TypeCodeKind.UInt64:
                return ToJsonLiteral((ulong)value);
            case TypeCodeKind.Single:
                return ToJsonLiteral((float)value);
            case TypeCodeKind.Double:
                return ToJsonLiteral((double)value);
            case TypeCodeKind.DateTime:
                return ToJsonLiteral((DateTime)value);
            case TypeCodeKind.Decimal:
                return ToJsonLiteral((decimal)value);
            case TypeCodeKind.DBNull:
                return NullLiteral;
            case TypeCodeKind.Guid:
                return ToJsonLiteral((Guid)value);
            case TypeCodeKind.Uri:
                return ToJsonLiteral((Uri)value);
            case TypeCodeKind.TimeSpan:
                return ToJsonLiteral((TimeSpan)value);
        }

        throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523562626), CultureInfo.InvariantCulture, value.GetType()));
    }

    /// <summary>
    /// Serializes the specified object to a JSON string.
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <returns>A JSON string representation of the object.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static string SerializeObject(object value)
    {
        return SerializeObject(value, (Type)null, (SerializerOptions)null);
    }

    /// <summary>
    /// Serializes the specified object to a JSON string using formatting.
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <param name="formatting">Indicates how the output should be formatted.</param>
    /// <returns>A JSON string representation of the object.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static string SerializeObject(object value, DateFormat formatting)
    {
        return SerializeObject(value, formatting, (SerializerOptions)null);
    }

    /// <summary>
    /// Serializes the specified object to a JSON string using a collection of <see cref="JsonConverterBase" />.
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <param name="converters">A collection converters used while serializing.</param>
    /// <returns>A JSON string representation of the object.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static string SerializeObject(object value, JsonConverterBase[] converters)
    {
        // Options are built only for a non-empty converters array. A null or empty array means
        // null settings, which the settings overloads document as default settings.
        SerializerOptions settings = (converters != null && converters.Length > 0) ? new SerializerOptions { Converters = converters } : null;

        return SerializeObject(value, null, settings);
    }

    /// <summary>
    /// Serializes the specified object to a JSON string using formatting and a collection of <see cref="JsonConverterBase" />.
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <param name="formatting">Indicates how the output should be formatted.</param>
    /// <param name="converters">A collection converters used while serializing.</param>
    /// <returns>A JSON string representation of the object.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static string SerializeObject(object value, DateFormat formatting, JsonConverterBase[] converters)
    {
        SerializerOptions settings = (converters != null && converters.Length > 0) ? new SerializerOptions { Converters = converters } : null;

        return SerializeObject(value, formatting, settings);
    }

    /// <summary>
    /// Serializes the specified object to a JSON string using <see cref="SerializerOptions" />.
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <param name="settings">The <see cref="SerializerOptions" /> used to serialize the object.
    /// If this is null, default serialization settings will be used.</param>
    /// <returns>A JSON string representation of the object.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static string SerializeObject(object value, SerializerOptions settings)
    {
        return SerializeObject(value, null, settings);
    }

    /// <summary>
    /// Serializes the specified object to a JSON string using a type and <see cref="SerializerOptions" />.
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <param name="type">The type of the value being serialized.</param>
    /// <param name="settings">The <see cref="SerializerOptions" /> used to serialize the object.
    /// If this is null, default serialization settings will be used.</param>
    /// <returns>
    /// A JSON string representation of the object.
    /// </returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static string SerializeObject(object value, Type type, SerializerOptions settings)
    {
        // settings may be null here, per the parameter docs. The serializer comes from cluc either
        // way.
        FormatterSettingsBase jsonSerializer = FormatterSettingsBase.cluc(settings);

        return SerializeWithSettings(value, type, jsonSerializer);
    }

    /// <summary>
    /// Serializes the specified object to a JSON string using formatting and <see cref="SerializerOptions" />.
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <param name="formatting">Indicates how the output should be formatted.</param>
    /// <param name="settings">The <see cref="SerializerOptions" /> used to serialize the object.
    /// If this is null, default serialization settings will be used.</param>
    /// <returns>A JSON string representation of the object.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static string SerializeObject(object value, DateFormat formatting, SerializerOptions settings)
    {
        return SerializeObject(value, null, formatting, settings);
    }

    /// <summary>
    /// Serializes the specified object to a JSON string using a type, formatting and <see cref="SerializerOptions" />.
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <param name="type">The type of the value being serialized.</param>
    /// <param name="formatting">Indicates how the output should be formatted.</param>
    /// <param name="settings">The <see cref="SerializerOptions" /> used to serialize the object.
    /// If this is null, default serialization settings will be used.</param>
    /// <returns>
    /// A JSON string representation of the object.
    /// </returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static string SerializeObject(object value, Type type, DateFormat formatting, SerializerOptions settings)
    {
        FormatterSettingsBase jsonSerializer = FormatterSettingsBase.cluc(settings);
        // The formatting argument is passed to bzjv after cluc has built the serializer from
        // settings.
        jsonSerializer.bzjv(formatting);

        return SerializeWithSettings(value, type, jsonSerializer);
    }

    private static string SerializeWithSettings(object value, Type type, FormatterSettingsBase jsonSerializer)
    {
        // The initial capacity of 256 is only a starting size. The writer uses the invariant
        // culture so that numbers are not affected by the current culture.
        StringBuilder sb = new StringBuilder(256);
        StringWriter sw = new StringWriter(sb, CultureInfo.InvariantCulture);
        using (ObjectWriter jsonWriter = new ObjectWriter(sw))
        {
            jsonWriter.aror(jsonSerializer.bzju());

            // sw is read only after the using block has disposed jsonWriter. StringWriter.ToString
            // still returns the accumulated text after disposal.
            jsonSerializer.clui(jsonWriter, value, type);
        }

        return sw.ToString();
    }

    /// <summary>
    /// Deserializes the JSON to a .NET object.
    /// </summary>
    /// <param name="value">The JSON to deserialize.</param>
    /// <returns>The deserialized object from the JSON string.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static object DeserializeObject(string value)
    {
        return DeserializeObject(value, (Type)null, (SerializerOptions)null);
    }

    /// <summary>
    /// Deserializes the JSON to a .NET object using <see cref="SerializerOptions" />.
    /// </summary>
    /// <param name="value">The JSON to deserialize.</param>
    /// <param name="settings">
    /// The <see cref="SerializerOptions" /> used to deserialize the object.
    /// If this is null, default serialization settings will be used.
    /// </param>
    /// <returns>The deserialized object from the JSON string.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static object DeserializeObject(string value, SerializerOptions settings)
    {
        return DeserializeObject(value, (Type)null, settings);
    }

    /// <summary>
    /// Deserializes the JSON to the specified .NET type.
    /// </summary>
    /// <param name="value">The JSON to deserialize.</param>
    /// <param name="type">The <see cref="T:System.Type" /> of object being deserialized.</param>
    /// <returns>The deserialized object from the JSON string.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static object DeserializeObject(string value, Type type)
    {
        return DeserializeObject(value, type, (SerializerOptions)null);
    }

    /// <summary>
    /// Deserializes the JSON to the specified .NET type.
    /// </summary>
    /// <typeparam name="T">The type of the object to deserialize to.</typeparam>
    /// <param name="value">The object to deserialize.</param>
    /// <param name="converters">Converters to use while deserializing.</param>
    /// <returns>The deserialized object from the JSON string.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static T DeserializeObject<T>(string value, JsonConverterBase[] converters)
    {
        // If the result is null and T is a value type, the unboxing cast throws
        // NullReferenceException.
        return (T)DeserializeObject(value, typeof(T), converters);
    }

    /// <summary>
    /// Deserializes the JSON to the specified .NET type using <see cref="SerializerOptions" />.
    /// </summary>
    /// <typeparam name="T">The type of the object to deserialize to.</typeparam>
    /// <param name="value">The object to deserialize.</param>
    /// <param name="settings">
    /// The <see cref="SerializerOptions" /> used to deserialize the object.
    /// If this is null, default serialization settings will be used.
    /// </param>
    /// <returns>The deserialized object from the JSON string.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static T DeserializeObject<T>(string value, SerializerOptions settings)
    {
        return (T)DeserializeObject(value, typeof(T), settings);
    }

    /// <summary>
    /// Deserializes the JSON to the specified .NET type using a collection of <see cref="JsonConverterBase" />.
    /// </summary>
    /// <param name="value">The object to deserialize.</param>
    /// <param name="type">The <see cref="T:System.Type" /> of object being deserialized.</param>
    /// <param name="converters">Converters to use while deserializing.</param>
    /// <returns>The deserialized object from the JSON string.</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public static object DeserializeObject(string value, Type type, JsonConverterBase[] converters)
    {
        SerializerOptions settings = (converters != null && converters.Length > 0) ? new SerializerOptions { Converters = converters } : null;

        return DeserializeObject(value, type, settings);
    }

    /// <summary>
    /// Deserializes the JSON to the specified .NET type using <see cref="SerializerOptions" />.
    /// </summary>
    /// <param name="value">The object to deserialize.</param>
    /// <param name="type">The type of the object to deserialize.</param>
    /// <param name="settings">
    /// The <see cref="SerializerOptions" /> used to deserialize the object.
    /// If this is null, default serialization settings will be used.
    /// </param>
    /// <returns>The deserialized object from the JSON string.</returns>
    public static object DeserializeObject(string value, Type type, SerializerOptions settings)
    {
        // A null value throws here, before any reader is created. A null type is allowed.
        ArgumentGuard.RequireNotNull(value, StringTable.GetString(1522930929));

        FormatterSettingsBase jsonSerializer = FormatterSettingsBase.cluc(settings);
        // bzkp(true) is applied only when clua reports false, so a serializer where clua is
        // already true is left as it is.
        if (!jsonSerializer.clua())
        {
            jsonSerializer.bzkp(true);
        }

        // The reader is disposed as soon as cluf returns, so the result must not depend on the
        // reader afterwards.
        using (JsonReader jsonReader = new ObjectTextReader(new StringReader(value)))
        {
            return jsonSerializer.cluf(jsonReader, type);
        }
    }

    /// <summary>
    /// Populates the object with values from the JSON string.
    /// </summary>
    /// <param name="value">The JSON to populate values from.</param>
    /// <param name="target">The target object to populate values onto.</param>
    [System.Diagnostics.DebuggerStepThrough]
    public static void PopulateObject(string value, object target)
    {
        PopulateObject(value, target, null);
    }

    /// <summary>
    /// Populates the object with values from the JSON string using <see cref="SerializerOptions" />.
    /// </summary>
    /// <param name="value">The JSON to populate values from.</param>
    /// <param name="target">The target object to populate values onto.</param>
    /// <param name="settings">
    /// The <see cref="SerializerOptions" /> used to deserialize the object.
    /// If this is null, default serialization settings will be used.
    /// </param>
    public static void PopulateObject(string value, object target, SerializerOptions settings)
    {
        // There is no explicit null check on value here, unlike DeserializeObject. A null value
        // reaches StringReader, which throws ArgumentNullException.
        FormatterSettingsBase jsonSerializer = FormatterSettingsBase.cluc(settings);
        using (JsonReader jsonReader = new ObjectTextReader(new StringReader(value)))
        {
            jsonSerializer.clue(jsonReader, target);
            // Trailing content is checked only when settings is non-null and IsIndented is true.
            // Comments after the populated value are then allowed, and any other token throws.
            // With null settings, trailing content is not read at all.
            if (settings != null && settings.IsIndented())
            {
                while (jsonReader.ReadNext())
                {
                    if (jsonReader.ajvr() != JsonToken.Comment)
                    {
                        throw JsonSerializationException.Create(jsonReader, StringTable.GetString(1523563311));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Serializes the XML node to a JSON string.
    /// </summary>
    /// <param name="node">The node to serialize.</param>
    /// <returns>A JSON string of the XmlNode.</returns>
    public static string SerializeXmlNode(System.Xml.XmlNode node)
    {
        return SerializeXmlNode(node, DateFormat.None);
    }

    /// <summary>
    /// Serializes the XML node to a JSON string using formatting.
    /// </summary>
    /// <param name="node">The node to serialize.</param>
    /// <param name="formatting">Indicates how the output should be formatted.</param>
    /// <returns>A JSON string of the XmlNode.</returns>
    public static string SerializeXmlNode(System.Xml.XmlNode node, DateFormat formatting)
    {
        // A new converter is created for every call and passed as the only converter. Because the
        // array is non-empty, SerializeObject builds fresh options from it.
        CollectionHelpers converter = new CollectionHelpers();

        return SerializeObject(node, formatting, new JsonConverterBase[] { converter });
    }

    /// <summary>
    /// Serializes the XML node to a JSON string using formatting and omits the root object if <paramref name="omitRootObject"/> is true.
    /// </summary>
    /// <param name="node">The node to serialize.</param>
    /// <param name="formatting">Indicates how the output should be formatted.</param>
    /// <param name="omitRootObject">Omits writing the root object.</param>
    /// <returns>A JSON string of the XmlNode.</returns>
    public static string SerializeXmlNode(System.Xml.XmlNode node, DateFormat formatting, bool omitRootObject)
    {
        CollectionHelpers converter = new CollectionHelpers();
        // bpzz receives omitRootObject before serialization, so the flag applies to this call
        // only.
        converter.bpzz(omitRootObject);

        return SerializeObject(node, formatting, new JsonConverterBase[] { converter });
    }

    /// <summary>
    /// Deserializes the XmlNode from a JSON string.
    /// </summary>
    /// <param name="value">The JSON string.</param>
    /// <returns>The deserialized XmlNode</returns>
    public static System.Xml.XmlDocument DeserializeXmlNode(string value)
    {
        return DeserializeXmlNode(value, null);
    }

    /// <summary>
    /// Deserializes the XmlNode from a JSON string nested in a root element specified by <paramref name="deserializeRootElementName"/>.
    /// </summary>
    /// <param name="value">The JSON string.</param>
    /// <param name="deserializeRootElementName">The name of the root element to append when deserializing.</param>
    /// <returns>The deserialized XmlNode</returns>
    public static System.Xml.XmlDocument DeserializeXmlNode(string value, string deserializeRootElementName)
    {
        return DeserializeXmlNode(value, deserializeRootElementName, false);
    }

    /// <summary>
    /// Deserializes the XmlNode from a JSON string nested in a root element specified by <paramref name="deserializeRootElementName"/>
    /// and writes an array attribute.
    /// </summary>
    /// <param name="value">The JSON string.</param>
    /// <param name="deserializeRootElementName">The name of the root element to append when deserializing.</param>
    /// <param name="writeArrayAttribute">A flag to indicate whether to write the array attribute.</param>
    /// <returns>The deserialized XmlNode</returns>
    public static System.Xml.XmlDocument DeserializeXmlNode(string value, string deserializeRootElementName, bool writeArrayAttribute)
    {
        return DeserializeXmlNode(value, deserializeRootElementName, writeArrayAttribute, false);
    }

    /// <summary>
    /// Deserializes the XmlNode from a JSON string nested in a root element specified by <paramref name="deserializeRootElementName"/>
    /// and writes an array attribute.
    /// </summary>
    /// <param name="value">The JSON string.</param>
    /// <param name="deserializeRootElementName">The name of the root element to append when deserializing.</param>
    /// <param name="writeArrayAttribute">A flag to indicate whether to write the array attribute.</param>
    /// <param name="encodeSpecialCharacters">A flag to indicate whether to encode special characters when converting JSON to XML.</param>
    /// <returns>The deserialized XmlNode</returns>
    public static System.Xml.XmlDocument DeserializeXmlNode(string value, string deserializeRootElementName, bool writeArrayAttribute, bool encodeSpecialCharacters)
    {
        // The converter is configured fully before DeserializeObject runs.
        // deserializeRootElementName may be null, which is what the shorter overloads pass.
        CollectionHelpers converter = new CollectionHelpers();
        converter.dqhe = deserializeRootElementName;
        converter.bpzx(writeArrayAttribute);
        converter.bqab(encodeSpecialCharacters);

        // The cast to XmlDocument throws InvalidCastException if deserialization yields a
        // different type, and passes a null result through.
        return (System.Xml.XmlDocument)DeserializeObject(value, typeof(System.Xml.XmlDocument), new JsonConverterBase[] { converter });
    }
}
