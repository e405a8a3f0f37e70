/// <summary>
/// Converts DateTime values to and from JSON as whole seconds counted from UnixEpoch. Writing and
/// reading both reject negative counts unless AllowPreEpoch is set, and the parameterless
/// constructor leaves it false.
/// </summary>
internal sealed class UnixDateTimeConverter : DateTimeTypeSelector
{
	private bool allowPreEpoch;

	public UnixDateTimeConverter() : this(false)
	{
	}

	public UnixDateTimeConverter(bool allowPreEpochValues)
	{
		AllowPreEpoch(allowPreEpochValues);
	}

	internal static readonly System.DateTime UnixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

	public bool AllowPreEpoch()
	{
		return allowPreEpoch;
	}

	public void AllowPreEpoch(bool value)
	{
		allowPreEpoch = value;
	}

	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		System.DateTime dateTime;
		System.TimeSpan offset;
		long seconds;
		if (value is System.DateTime)
		{
			dateTime = (System.DateTime)value;
			// The value is converted to UTC first, and TotalSeconds is then truncated toward zero:
			// 1.9 seconds after the epoch writes 1, and 1.5 seconds before it gives -1.
			offset = dateTime.ToUniversalTime() - UnixEpoch;
			seconds = (long)offset.TotalSeconds;
		}
		else
		{
			throw new Newtonsoft.Json.JsonSerializationException(StringTable.DecodeString(2109241285));
		}
		if (!AllowPreEpoch() && seconds < 0L)
		{
			throw new Newtonsoft.Json.JsonSerializationException(StringTable.DecodeString(2109240808));
		}
		writer.iuh(seconds);
	}

	public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
	{
		bool isNullable = NullableHelper.aqbr(objectType);
		// A JSON null yields null only for nullable target types, and otherwise throws.
		if (reader.lwx() == Newtonsoft.Json.JsonToken.Null)
		{
			if (!isNullable)
			{
				throw Newtonsoft.Json.JsonSerializationException.aoro(reader, KeyComparisons.pyr(StringTable.DecodeString(2109240045), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, (object)objectType));
			}
			return null;
		}
		long seconds;
		if (reader.lwx() == Newtonsoft.Json.JsonToken.Integer)
		{
			seconds = (long)reader.lwx();
		}
		else if (reader.lwx() == Newtonsoft.Json.JsonToken.String)
		{
			// String tokens must parse as a long under the current culture, so text such as a
			// decimal number fails and throws.
			if (!long.TryParse((string)reader.lwx(), out seconds))
			{
				throw Newtonsoft.Json.JsonSerializationException.aoro(reader, KeyComparisons.pyr(StringTable.DecodeString(2109240645), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, (object)objectType));
			}
		}
		else
		{
			// Any other token type, such as a float or a boolean, throws.
			throw Newtonsoft.Json.JsonSerializationException.aoro(reader, KeyComparisons.pyr(StringTable.DecodeString(2109240464), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, (object)reader.lwx()));
		}
		if (AllowPreEpoch() || seconds >= 0L)
		{
			// AddSeconds keeps the Utc kind of UnixEpoch, so 86400 returns one day after
			// UnixEpoch.
			return UnixEpoch.AddSeconds(seconds);
		}
		throw Newtonsoft.Json.JsonSerializationException.aoro(reader, KeyComparisons.pyr(StringTable.DecodeString(2109240542), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, (object)objectType));
	}
}
