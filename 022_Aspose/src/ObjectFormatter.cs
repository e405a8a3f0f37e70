using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// Turns primitive values into JSON literal text and wraps a serializer for whole objects and XML
/// nodes. Every number is formatted with the invariant culture, so the output never follows the
/// thread culture.
/// </summary>
internal static class ObjectFormatter
{
	#region Fields
	/// <summary>
	/// This class only stores and returns the supplier. The ToJson and FromJson overloads pass
	/// their own settings on as given.
	/// </summary>
	private static Supplier<TypeRegistry2> m_serializerSettings;
	/// <summary>
	/// These literals are decoded once when the type initialises and are shared by every overload
	/// that returns them.
	/// </summary>
	public static readonly string TrueLiteral = StringTable.DecodeString(2109504880);
	public static readonly string FalseLiteral = StringTable.DecodeString(2109504772);
	public static readonly string NullLiteral = StringTable.DecodeString(2109610994);
	public static readonly string ReservedLiteralU = StringTable.DecodeString(2109230384);
	public static readonly string ReservedLiteralV = StringTable.DecodeString(2109230368);
	public static readonly string ReservedLiteralW = StringTable.DecodeString(2109230419);
	public static readonly string ReservedLiteralX = StringTable.DecodeString(2109230403);
	#endregion

	#region Public Properties
	/// <summary>
	/// Gets or sets the function that supplies the default serializer settings.
	/// </summary>
	public static Supplier<TypeRegistry2> SerializerSettings
	{
		get
		{
			return m_serializerSettings;
		}
		set
		{
			m_serializerSettings = value;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified date.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(DateTime value)
	{
		// The defaults are ISO date format and round-trip kind handling.
		return ToJson(value, DateFormatStyle.IsoDateFormat, DateConversion.RoundtripKind);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified date.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <param name="format">The format the date will be converted to.</param>
	/// <param name="timeZoneHandling">The time zone handling when the date is converted to a string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(DateTime value, DateFormatStyle format, DateConversion timeZoneHandling)
	{
		// The date is normalised first, so the written text follows the chosen time zone handling
		// rather than the input's kind.
		DateTime converted = DateFormatter.NormalizeToKind(value, timeZoneHandling);
		using (StringWriter writer = KeyComparisons.pyr(64))
		{
			// The quotes are written here, so the date writer emits only the bare date text
			// between them.
			writer.Write('"');
			// Invariant culture keeps digits and separators stable across machines.
			DateFormatter.WriteDateTime(writer, converted, format, null, CultureInfo.InvariantCulture);
			writer.Write('"');
			// The text is read before the using block disposes the writer.
			return writer.ToString();
		}
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(bool value)
	{
		// Returns the shared literals, so no string is allocated.
		if (value)
		{
			return TrueLiteral;
		}
		return FalseLiteral;
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(char value)
	{
		// A single char is quoted and escaped as a one-character string with double quotes.
		return QuoteString(char.ToString(value));
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(Enum value)
	{
		return value.ToString(StringTable.DecodeString(2109498448));
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(int value)
	{
		// A null format with invariant culture gives plain digits with no group separators and '-'
		// for negatives, for example -1234 becomes "-1234".
		return value.ToString(null, CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(short value)
	{
		return value.ToString(null, CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[CLSCompliant(false)]
	public static string ToJson(ushort value)
	{
		return value.ToString(null, CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[CLSCompliant(false)]
	public static string ToJson(uint value)
	{
		return value.ToString(null, CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(long value)
	{
		return value.ToString(null, CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[CLSCompliant(false)]
	public static string ToJson(ulong value)
	{
		return value.ToString(null, CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(float value)
	{
		// The cast to double is used only for the NaN and infinity test. The text comes from the
		// float itself, so it keeps float precision rather than widened digits.
		return EnsureDecimalPoint((double)value, value.ToString(StringTable.DecodeString(2109489200), CultureInfo.InvariantCulture));
	}
	/// <summary>
	/// Produces the same text as ToJson(float), then applies the handling rule for non-finite
	/// values.
	/// </summary>
	internal static string FormatSingle(float value, bo format, char quoteChar, bool writeQuotes)
	{
		return ApplyFloatFormat((double)value, EnsureDecimalPoint((double)value, value.ToString(StringTable.DecodeString(2109489200), CultureInfo.InvariantCulture)), format, quoteChar, writeQuotes);
	}
	private static string ApplyFloatFormat(double value, string text, bo floatFormatHandling, char quoteChar, bool writeQuotes)
	{
		// Finite values, and any value under Symbol handling, return the text unchanged. Only NaN
		// and infinities reach the branches below.
		if (floatFormatHandling == bo.Symbol || (!double.IsInfinity(value) && !double.IsNaN(value)))
		{
			return text;
		}
		// Under DefaultValue, writeQuotes selects the null literal; otherwise a fixed literal from
		// the string table is returned.
		if (floatFormatHandling == bo.DefaultValue)
		{
			if (writeQuotes)
			{
				return NullLiteral;
			}
			return StringTable.DecodeString(2109635766);
		}
		// Any other handling wraps the non-finite symbol in quoteChar.
		return quoteChar.ToString() + text + quoteChar.ToString();
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(double value)
	{
		return EnsureDecimalPoint(value, value.ToString(StringTable.DecodeString(2109489200), CultureInfo.InvariantCulture));
	}
	internal static string FormatDouble(double value, bo floatFormatHandling, char quoteChar, bool writeQuotes)
	{
		return ApplyFloatFormat(value, EnsureDecimalPoint(value, value.ToString(StringTable.DecodeString(2109489200), CultureInfo.InvariantCulture)), floatFormatHandling, quoteChar, writeQuotes);
	}
	private static string EnsureDecimalPoint(double value, string text)
	{
		// Text that already contains '.', 'E' or 'e' is returned as is, and so are NaN and
		// infinities. Only other text gets the fixed suffix.
		if (double.IsNaN(value) || double.IsInfinity(value) || KeyComparisons.aqul(text, '.') != -1 || KeyComparisons.aqul(text, 'E') != -1 || KeyComparisons.aqul(text, 'e') != -1)
		{
			return text;
		}
		return text + StringTable.DecodeString(2109595297);
	}
	private static string EnsureFloatFormat(string value)
	{
		// Decimal text never uses exponent form, so '.' is the only marker checked.
		if (KeyComparisons.aqul(value, '.') != -1)
		{
			return value;
		}
		return value + StringTable.DecodeString(2109595297);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(byte value)
	{
		return value.ToString(null, CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[CLSCompliant(false)]
	public static string ToJson(sbyte value)
	{
		return value.ToString(null, CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(decimal value)
	{
		// Decimal keeps its scale. For example 5m formats as "5" and gets the suffix, while 5.0m
		// formats as "5.0" and is returned unchanged.
		return EnsureFloatFormat(value.ToString(null, CultureInfo.InvariantCulture));
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(Guid value)
	{
		return ToJson(value, '"');
	}
	internal static string ToJson(Guid value, char quoteChar)
	{
		string text = value.ToString(StringTable.DecodeString(2109498448), CultureInfo.InvariantCulture);
		string quote = quoteChar.ToString(CultureInfo.InvariantCulture);
		return quote + text + quote;
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(TimeSpan value)
	{
		return ToJson(value, '"');
	}
	internal static string ToJson(TimeSpan value, char quoteChar)
	{
		// TimeSpan.ToString() uses the culture-invariant constant format; for example, 1 day 2
		// hours becomes "1.02:00:00" before quoting.
		return QuoteWith(value.ToString(), quoteChar);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(Uri value)
	{
		// Only this public overload maps null to the null literal. The internal overload requires
		// a non-null Uri.
		if (value == null)
		{
			return NullLiteral;
		}
		return ToJson(value, '"');
	}
	internal static string ToJson(Uri value, char quoteChar)
	{
		// OriginalString keeps the text exactly as it was given, not the canonical form.
		return QuoteWith(value.OriginalString, quoteChar);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string QuoteString(string value)
	{
		return QuoteWith(value, '"');
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <param name="delimiter">The string delimiter character.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string QuoteWith(string value, char delimiter)
	{
		return QuoteWith(value, delimiter, bcs.Default);
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <param name="delimiter">The string delimiter character.</param>
	/// <param name="stringEscapeHandling">The string escape handling.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string QuoteWith(string value, char delimiter, bcs stringEscapeHandling)
	{
		// Only a double or single quote is a valid delimiter. Any other char throws
		// ArgumentException before anything is produced.
		switch (delimiter)
		{
		case '"':
		case '\'':
			return JsonTextWriter.ovh(value, delimiter, true, stringEscapeHandling);
		default:
			throw new ArgumentException(StringTable.DecodeString(2109230409), StringTable.DecodeString(2109230239));
		}
	}
	/// <summary>
	/// Creates a string of JavaScript object notation (JSON) from the specified value.
	/// </summary>
	/// <param name="value">The object to convert to a JSON string.</param>
	/// <returns>A JSON string representation of the object.</returns>
	public static string ToJson(object value)
	{
		// Both null and DBNull produce the null literal.
		if (value == null)
		{
			return NullLiteral;
		}
		// Dispatches on the runtime type code, not the declared type, so a boxed value reaches its
		// typed overload.
		switch (NumericHelper.adsm(value.GetType()))
		{
		case TypeDescriptor.String:
			return QuoteString((string)value);
		case TypeDescriptor.Char:
			return ToJson((char)value);
		case TypeDescriptor.Boolean:
			return ToJson((bool)value);
		case TypeDescriptor.SByte:
			return ToJson((sbyte)value);
		case TypeDescriptor.Int16:
			return ToJson((short)value);
		case TypeDescriptor.UInt16:
			return ToJson((ushort)value);
		case TypeDescriptor.Int32:
			return ToJson((int)value);
		case TypeDescriptor.Byte:
			return ToJson((byte)value);
		case TypeDescriptor.UInt32:
			return ToJson((uint)value);
		case TypeDescriptor.Int64:
			return ToJson((long)value);
		case TypeDescriptor.UInt64:
			return ToJson((ulong)value);
		case TypeDescriptor.Single:
			return ToJson((float)value);
		case TypeDescriptor.Double:
			return ToJson((double)value);
		case TypeDescriptor.DateTime:
			return ToJson((DateTime)value);
		case TypeDescriptor.Decimal:
			return ToJson((decimal)value);
		case TypeDescriptor.DBNull:
			return NullLiteral;
		case TypeDescriptor.Guid:
			return ToJson((Guid)value);
		case TypeDescriptor.Uri:
			return ToJson((Uri)value);
		case TypeDescriptor.TimeSpan:
			return ToJson((TimeSpan)value);
		default:
			// Any type code not listed above throws. The message is built with invariant culture
			// and names the value's runtime type.
			throw new ArgumentException(KeyComparisons.pyr(StringTable.DecodeString(2109230218), CultureInfo.InvariantCulture, value.GetType()));
		}
	}
	/// <summary>
	/// Serializes the specified object to a JSON string.
	/// </summary>
	/// <param name="value">The object to serialize.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[DebuggerStepThrough]
	public static string ToJson2(object value)
	{
		// With null type and null settings, the serializer is built from defaults only.
		return ToJson(value, (Type)null, (TypeRegistry2)null);
	}
	/// <summary>
	/// Serializes the specified object to a JSON string using the formatting.
	/// </summary>
	/// <param name="value">The object to serialize.</param>
	/// <param name="formatting">Indicates how the output is formatted.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[DebuggerStepThrough]
	public static string ToJson(object value, ContainerKind formatting)
	{
		return ToJson(value, formatting, (TypeRegistry2)null);
	}
	/// <summary>
	/// Serializes the specified object to a JSON string using the converters.
	/// </summary>
	/// <param name="value">The object to serialize.</param>
	/// <param name="converters">The converters to use.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[DebuggerStepThrough]
	public static string ToJson(object value, JsonConverterBase[] converters)
	{
		TypeRegistry2 val;
		// A null or empty converter array gives null settings, exactly as if no converters were
		// passed.
		if (converters == null || converters.Length == 0)
		{
			val = null;
		}
		else
		{
			val = new TypeRegistry2();
			val.Items = converters;
		}
		TypeRegistry2 settings = val;
		return ToJson(value, (Type)null, settings);
	}
	/// <summary>
	/// Serializes the specified object to a JSON string using the formatting and converters.
	/// </summary>
	/// <param name="value">The object to serialize.</param>
	/// <param name="formatting">Indicates how the output is formatted.</param>
	/// <param name="converters">The converters to use.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[DebuggerStepThrough]
	public static string ToJson(object value, ContainerKind formatting, JsonConverterBase[] converters)
	{
		TypeRegistry2 val;
		if (converters == null || converters.Length == 0)
		{
			val = null;
		}
		else
		{
			val = new TypeRegistry2();
			val.Items = converters;
		}
		TypeRegistry2 settings = val;
		return ToJson(value, (Type)null, formatting, settings);
	}
	/// <summary>
	/// Serializes the specified object to a JSON string using the settings.
	/// </summary>
	/// <param name="value">The object to serialize.</param>
	/// <param name="settings">The serialization settings.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[DebuggerStepThrough]
	public static string ToJson(object value, TypeRegistry2 settings)
	{
		return ToJson(value, (Type)null, settings);
	}
	/// <summary>
	/// Serializes the specified object to a JSON string using the type and settings.
	/// </summary>
	/// <param name="value">The object to serialize.</param>
	/// <param name="type">The type of the value being serialized.</param>
	/// <param name="settings">The serialization settings.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[DebuggerStepThrough]
	public static string ToJson(object value, Type type, TypeRegistry2 settings)
	{
		// Settings may be null; several overloads pass null here.
		JsonSerializer serializer = JsonSerializer.haj(settings);
		return SerializeWith(value, type, serializer);
	}
	/// <summary>
	/// Serializes the specified object to a JSON string using the formatting and settings.
	/// </summary>
	/// <param name="value">The object to serialize.</param>
	/// <param name="formatting">Indicates how the output is formatted.</param>
	/// <param name="settings">The serialization settings.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[DebuggerStepThrough]
	public static string ToJson(object value, ContainerKind formatting, TypeRegistry2 settings)
	{
		return ToJson(value, (Type)null, formatting, settings);
	}
	/// <summary>
	/// Serializes the specified object to a JSON string using the type, formatting and settings.
	/// </summary>
	/// <param name="value">The object to serialize.</param>
	/// <param name="type">The type of the value being serialized.</param>
	/// <param name="formatting">Indicates how the output is formatted.</param>
	/// <param name="settings">The serialization settings.</param>
	/// <returns>A JSON string representation of the object.</returns>
	[DebuggerStepThrough]
	public static string ToJson(object value, Type type, ContainerKind formatting, TypeRegistry2 settings)
	{
		JsonSerializer serializer = JsonSerializer.haj(settings);
		// Formatting is applied after the serializer is built from the settings.
		serializer.hah(formatting);
		return SerializeWith(value, type, serializer);
	}
	private static string SerializeWith(object value, Type type, JsonSerializer serializer)
	{
		// The text is built in memory with a 256-char starting capacity and invariant culture.
		StringWriter stringWriter = new StringWriter(new StringBuilder(256), CultureInfo.InvariantCulture);
		JsonTextWriter2 jsonWriter = new JsonTextWriter2(stringWriter);
		try
		{
			// The JSON writer is configured from the serializer before any value is written.
			jsonWriter.zzk(serializer.hah());
			serializer.hak((JsonWriter)jsonWriter, value, type);
		}
		finally
		{
			((IDisposable)jsonWriter).Dispose();
		}
		// StringWriter keeps its buffer after the JSON writer is disposed, so the text is read
		// after the finally block.
		return stringWriter.ToString();
	}
	/// <summary>
	/// Deserializes the JSON string to an object.
	/// </summary>
	/// <param name="value">The JSON string representation of the object.</param>
	/// <returns>The deserialized object from the JSON string.</returns>
	[DebuggerStepThrough]
	public static object FromJson(string value)
	{
		return FromJson(value, (Type)null, (TypeRegistry2)null);
	}
	/// <summary>
	/// Deserializes the JSON string to an object.
	/// </summary>
	/// <param name="value">The JSON string representation of the object.</param>
	/// <param name="settings">The deserialization settings.</param>
	/// <returns>The deserialized object from the JSON string.</returns>
	[DebuggerStepThrough]
	public static object FromJson(string value, TypeRegistry2 settings)
	{
		return FromJson(value, (Type)null, settings);
	}
	/// <summary>
	/// Deserializes the JSON string to an object of the specified type.
	/// </summary>
	/// <param name="value">The JSON string representation of the object.</param>
	/// <param name="deserializeType">The type of the object to deserialize to.</param>
	/// <returns>The deserialized object from the JSON string.</returns>
	[DebuggerStepThrough]
	public static object FromJson(string value, Type deserializeType)
	{
		return FromJson(value, deserializeType, (TypeRegistry2)null);
	}
	/// <summary>
	/// Deserializes the JSON string to the specified type.
	/// </summary>
	/// <param name="value">The JSON string representation of the object.</param>
	/// <param name="converters">The converters to use while deserializing.</param>
	/// <returns>The deserialized object from the JSON string.</returns>
	[DebuggerStepThrough]
	public static T FromJsonAs<T>(string value, JsonConverterBase[] converters)
	{
		return (T)FromJson(value, typeof(T), converters);
	}
	/// <summary>
	/// Deserializes the JSON string to the specified type.
	/// </summary>
	/// <param name="value">The JSON string representation of the object.</param>
	/// <param name="settings">The deserialization settings.</param>
	/// <returns>The deserialized object from the JSON string.</returns>
	[DebuggerStepThrough]
	public static T FromJsonAs<T>(string value, TypeRegistry2 settings)
	{
		return (T)FromJson(value, typeof(T), settings);
	}
	/// <summary>
	/// Deserializes the JSON string to an object.  Specify null for deserializeType if you don't want to deserialize to a specific type.
	/// </summary>
	/// <param name="value">The JSON string representation of the object.</param>
	/// <param name="deserializeType">The type of the object to deserialize to.</param>
	/// <param name="converters">The converters to use while deserializing.</param>
	/// <returns>The deserialized object from the JSON string.</returns>
	[DebuggerStepThrough]
	public static object FromJson(string value, Type deserializeType, JsonConverterBase[] converters)
	{
		TypeRegistry2 val;
		if (converters == null || converters.Length == 0)
		{
			val = null;
		}
		else
		{
			val = new TypeRegistry2();
			val.Items = converters;
		}
		TypeRegistry2 settings = val;
		return FromJson(value, deserializeType, settings);
	}
	/// <summary>
	/// Deserializes the JSON string to an object.  Specify null for deserializeType if you don't want to deserialize to a specific type.
	/// </summary>
	/// <param name="value">The JSON string representation of the object.</param>
	/// <param name="deserializeType">The type of the object to deserialize to.</param>
	/// <param name="settings">The deserialization settings.</param>
	/// <returns>The deserialized object from the JSON string.</returns>
	public static object FromJson(string value, Type deserializeType, TypeRegistry2 settings)
	{
		// The input string is checked before any serializer is built.
		ArgumentCheck.agsu(value, StringTable.DecodeString(2109497878));
		JsonSerializer serializer = JsonSerializer.haj(settings);
		// If the serializer's flag is not already on, it is switched on for this call only.
		if (!serializer.haj())
		{
			serializer.hah(true);
		}
		// The reader is disposed in the finally block even when deserialisation throws.
		JsonReader reader = new TextReaderAdapter(new StringReader(value));
		try
		{
			return serializer.hak(reader, deserializeType);
		}
		finally
		{
			((IDisposable)reader).Dispose();
		}
	}

	/// <summary>
	/// Populates the object with values from the JSON string.
	/// </summary>
	/// <param name="value">The JSON string representation of the object.</param>
	/// <param name="target">The target object to populate values onto.</param>
	[DebuggerStepThrough]
	public static void PopulateJson(string value, object target)
	{
		PopulateJson(value, target, (TypeRegistry2)null);
	}

	/// <summary>
	/// Populates the object with values from the JSON string.
	/// </summary>
	/// <param name="value">The JSON string representation of the object.</param>
	/// <param name="target">The target object to populate values onto.</param>
	/// <param name="settings">The deserialization settings.</param>
	public static void PopulateJson(string value, object target, TypeRegistry2 settings)
	{
		JsonSerializer serializer = JsonSerializer.haj(settings);
		JsonReader reader = new TextReaderAdapter(new StringReader(value));
		try
		{
			serializer.hak(reader, target);
			// With the settings flag on, the reader is drained after population, and any token
			// other than a comment throws. Without settings this check never runs.
			if (settings != null && settings.GetFlagOption())
			{
				while (reader.lxa())
				{
					if (reader.lwx() != Newtonsoft.Json.JsonToken.Comment)
					{
						throw Newtonsoft.Json.JsonSerializationException.Create(reader, StringTable.DecodeString(2109230313));
					}
				}
			}
		}
		finally
		{
			((IDisposable)reader).Dispose();
		}
	}

	/// <summary>
	/// Serializes the XML node to a JSON string.
	/// </summary>
	/// <param name="node">The node to serialize.</param>
	/// <returns>A JSON string of the XML node.</returns>
	public static string ToJson(XmlNode node)
	{
		// Defaults to ContainerKind.None formatting.
		return ToJson(node, ContainerKind.None);
	}
	/// <summary>
	/// Serializes the XML node to a JSON string using formatting.
	/// </summary>
	/// <param name="node">The node to serialize.</param>
	/// <param name="formatting">Indicates how the output is formatted.</param>
	/// <returns>A JSON string of the XML node.</returns>
	public static string ToJson(XmlNode node, ContainerKind formatting)
	{
		// A fresh node converter is created on each call and is the only converter used.
		bzc nodeConverter = new bzc();
		return ToJson((object)node, formatting, new JsonConverterBase[] { nodeConverter });
	}

	/// <summary>
	/// Serializes the XML node to a JSON string using formatting and omits the root object if <paramref name="omitRootObject"/> is <c>true</c>.
	/// </summary>
	/// <param name="node">The node to serialize.</param>
	/// <param name="formatting">Indicates how the output is formatted.</param>
	/// <param name="omitRootObject">Omits writing the root object.</param>
	/// <returns>A JSON string of the XML node.</returns>
	public static string ToJson(XmlNode node, ContainerKind formatting, bool omitRootObject)
	{
		bzc nodeConverter = new bzc();
		// The option is set on a fresh converter, so it never carries over to other calls.
		nodeConverter.tnh(omitRootObject);
		bzc nodeConverter2 = nodeConverter;
		return ToJson((object)node, formatting, new JsonConverterBase[] { nodeConverter2 });
	}
	/// <summary>
	/// Deserializes the JSON string to an XML document.
	/// </summary>
	/// <param name="value">The JSON string to deserialize.</param>
	/// <returns>The deserialized XML document</returns>
	public static XmlDocument ParseXml(string value)
	{
		return ParseXml(value, (string)null);
	}

	/// <summary>
	/// Deserializes the JSON string to an XML document.
	/// </summary>
	/// <param name="value">The JSON string to deserialize.</param>
	/// <param name="deserializeRootElementName">The name of the root element to append when deserializing.</param>
	/// <returns>The deserialized XML document</returns>
	public static XmlDocument ParseXml(string value, string deserializeRootElementName)
	{
		return ParseXml(value, deserializeRootElementName, false);
	}

	/// <summary>
	/// Deserializes the JSON string to an XML document.
	/// </summary>
	/// <param name="value">The JSON string to deserialize.</param>
	/// <param name="deserializeRootElementName">The name of the root element to append when deserializing.</param>
	/// <param name="writeArrayAttribute">
	/// A flag to indicate whether to write the array attribute.
	/// This attribute helps preserve arrays when converting the written XML
	/// back to an object.
	/// </param>
	/// <returns>The deserialized XML document</returns>
	public static XmlDocument ParseXml(string value, string deserializeRootElementName, bool writeArrayAttribute)
	{
		return ParseXml(value, deserializeRootElementName, writeArrayAttribute, false);
	}

	/// <summary>
	/// Deserializes the JSON string to an XML document.
	/// </summary>
	/// <param name="value">The JSON string to deserialize.</param>
	/// <param name="deserializeRootElementName">The name of the root element to append when deserializing.</param>
	/// <param name="writeArrayAttribute">
	/// A flag to indicate whether to write the array attribute.
	/// This attribute helps preserve arrays when converting the written XML
	/// back to an object.
	/// </param>
	/// <param name="encodeSpecialCharacters">
	/// A flag to indicate whether to encode special characters when converting the JSON to XML.
	/// </param>
	/// <returns>The deserialized XML document</returns>
	public static XmlDocument ParseXml(string value, string deserializeRootElementName, bool writeArrayAttribute, bool encodeSpecialCharacters)
	{
		bzc nodeConverter = new bzc();
		// The root element name may be null; the shorter overloads pass null.
		nodeConverter.aoua = deserializeRootElementName;
		nodeConverter.tng(writeArrayAttribute);
		nodeConverter.tni(encodeSpecialCharacters);
		// The cast relies on the node converter producing an XmlDocument for this target type.
		return (XmlDocument)FromJson(value, typeof(XmlDocument), new JsonConverterBase[] { nodeConverter });
	}
	#endregion
}
