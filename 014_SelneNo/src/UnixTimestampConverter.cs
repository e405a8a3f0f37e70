/*
 * Converts DateTime and DateTimeOffset values to and from JSON whole-second counts since
 * UnixEpoch, rejecting negative counts in both directions and accepting integer or numeric-string
 * tokens when reading.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

[ByteValue((byte)1)]
[DataTag(0)]
internal sealed class UnixTimestampConverter : DateTimeTypeFilter
{
	public UnixTimestampConverter()
	{
	}

	/// <summary>
	/// Writes a DateTime or DateTimeOffset as whole seconds since the Unix epoch, after converting it
	/// to UTC; any other value type throws.
	/// </summary>
	public override void WriteJson(JsonWriter writer, [DataTag(2)] object value, FormatterSettingsBase serializer)
	{
		long seconds;
		if (value is DateTime)
		{
			DateTime dateTime = (DateTime)value;
			TimeSpan timeSpan = dateTime.ToUniversalTime() - UnixTimestampConverter.UnixEpoch;
			// The cast truncates toward zero, so 1.9 seconds becomes 1, and half a second before
			// the epoch becomes 0 and passes the negative check below.
			seconds = (long)timeSpan.TotalSeconds;
		}
		else if (value is DateTimeOffset)
		{
			DateTimeOffset dateTimeOffset = (DateTimeOffset)value;
			TimeSpan timeSpan = dateTimeOffset.ToUniversalTime() - UnixTimestampConverter.UnixEpoch;
			seconds = (long)timeSpan.TotalSeconds;
		}
		else
		{
			throw new JsonSerializationException(StringTable.GetString(1523549829));
		}
		if (seconds < 0L)
		{
			throw new JsonSerializationException(StringTable.GetString(1523549053));
		}
		writer.WriteValue(seconds);
	}

	[return: DataTag(2)]
	public override object ReadJson(JsonReader reader, Type type, [DataTag(2)] object existingValue, FormatterSettingsBase serializer)
	{
		bool isNullable = TypeHelper.IsNullableType(type);
		// A null token maps to null only for nullable target types.
		if (reader.GetTokenType() == JsonToken.Null)
		{
			if (!isNullable)
			{
				throw JsonSerializationException.Create(reader, string.Format(CultureInfo.InvariantCulture, StringTable.GetString(1523549293), new object[]
				{
					type
				}));
			}
			return null;
		}
		else
		{
			long seconds;
			if (reader.GetTokenType() == JsonToken.Integer)
			{
				// Unboxes the token's value directly as long.
				seconds = (long)reader.GetValue();
			}
			else
			{
				if (reader.GetTokenType() != JsonToken.String)
				{
					throw JsonSerializationException.Create(reader, string.Format(CultureInfo.InvariantCulture, StringTable.GetString(1523549157), new object[]
					{
						reader.GetTokenType()
					}));
				}
				// Strings must parse with long.TryParse, so "86400" is accepted and "86400.5" is
				// rejected.
				if (!long.TryParse((string)reader.GetValue(), out seconds))
				{
					throw JsonSerializationException.Create(reader, string.Format(CultureInfo.InvariantCulture, StringTable.GetString(1523548944), new object[]
					{
						type
					}));
				}
			}
			if (seconds < 0L)
			{
				throw JsonSerializationException.Create(reader, string.Format(CultureInfo.InvariantCulture, StringTable.GetString(1523549103), new object[]
				{
					type
				}));
			}
			// DateTimeOffset targets, nullable or not, get offset zero; every other target gets a
			// UTC DateTime, e.g. 86400 gives UnixEpoch plus one day.
			if (type == typeof(DateTimeOffset) || type == typeof(DateTimeOffset?))
			{
				return new DateTimeOffset(UnixTimestampConverter.UnixEpoch.AddSeconds((double)seconds));
			}
			return UnixTimestampConverter.UnixEpoch.AddSeconds((double)seconds);
		}
	}

	/// <summary>
	/// UTC epoch used as the zero point in both directions.
	/// </summary>
	internal static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
}
