using System;
using System.Globalization;
using Newtonsoft.Json;

/// <summary>
/// Converts a <see cref="DateTime" /> to and from a string.
/// </summary>
internal sealed class DateTimeFormatConverter : DateTimeTypeFilter
{
	/// <summary>
	/// Format expression.
	/// </summary>
	private string format;

	/// <summary>
	/// The culture used to parsing and converting.
	/// </summary>
	private CultureInfo culture;

	private DateTimeStyles dateTimeStyles = DateTimeStyles.RoundtripKind;

	/// <summary>
	/// Initializes a new instance of the <see cref="DateTimeFormatConverter" /> class.	
	/// </summary>
	public DateTimeFormatConverter()
	{
	}

	/// <summary>
	/// Get a value indicating how dates and times are parsed and formatted.
	/// </summary>
	/// <returns>
	/// A value of the enumeration indicating how dates and times are parsed and formatted.
	/// </returns>
	public DateTimeStyles GetStyles()
	{
		return dateTimeStyles;
	}

	/// <summary>
	/// Set a value indicating how dates and times are parsed and formatted
	/// </summary>
	/// <param name="value">
	/// A value of the enumeration indicating how dates and times are parsed and formatted.
	/// </param>
	public void SetStyles(DateTimeStyles value)
	{
		this.dateTimeStyles = value;
	}

	/// <summary>
	/// Gets or sets the date time format.
	/// </summary>
	/// <value>The date time format.</value>
	public string Format
	{
		get
		{
			return format ?? string.Empty;
		}

		set
		{
			format = StringHelper.IsEmpty(value) ? null : value;
		}
	}

	/// <summary>
	/// Gets the culture used when converting a date to and from a string.
	/// </summary>
	/// <returns>The date time format.</returns>
	public CultureInfo GetCulture()
	{
		return culture ?? CultureInfo.CurrentCulture;
	}

	/// <summary>
	/// Sets The culture used when converting a date to and from a string.
	/// </summary>
	/// <param name="value">The object converter culture.</param>
	public void SetCulture(CultureInfo value)
	{
		culture = value;
	}

	/// <summary>
	/// Writes the JSON representation of the object.
	/// </summary>
	/// <param name="writer">The <see cref="JsonWriter" /> to write to.</param>
	/// <param name="value">The value.</param>
	/// <param name="serializer">The calling serializer.</param>
	public override void WriteJson(JsonWriter writer, object value, FormatterSettingsBase serializer)
	{
		string text;

		if (value is DateTime)
		{
			var dateTime = (DateTime)value;

			if ((dateTimeStyles & DateTimeStyles.AdjustToUniversal) == DateTimeStyles.AdjustToUniversal
				|| (dateTimeStyles & DateTimeStyles.AssumeUniversal) == DateTimeStyles.AssumeUniversal)
			{
				dateTime = dateTime.ToUniversalTime();
			}

			text = dateTime.ToString(format ?? StringTable.GetString(1523549788), GetCulture());
		}
		else
		{
			throw new JsonSerializationException(StringHelper.Format(
				StringTable.GetString(1523549731), CultureInfo.InvariantCulture, TypeHelper.djiz(value)));
		}

		writer.appx(text);
	}

	/// <summary>
	/// Reads the JSON representation of the object.
	/// </summary>
	/// <param name="reader">The <see cref="JsonReader" /> to read from.</param>
	/// <param name="objectType">Type of the object.</param>
	/// <param name="existingValue">The existing value of object being read.</param>
	/// <param name="serializer">The calling serializer.</param>
	/// <returns>The object value.</returns>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, FormatterSettingsBase serializer)
	{
		bool isNullable = TypeHelper.djjg(objectType);

		if (reader.ajvr() == JsonToken.Null)
		{
			if (!isNullable)
			{
				throw JsonSerializationException.Create(reader, StringHelper.Format(
						StringTable.GetString(1523549293), CultureInfo.InvariantCulture, objectType));
			}

			return null;
		}

		if (reader.ajvr() == JsonToken.Date)
		{
			return reader.pzb();
		}

		if (reader.ajvr() != JsonToken.String)
		{
			throw JsonSerializationException.Create(reader, StringHelper.Format(
					StringTable.GetString(1523549892), CultureInfo.InvariantCulture, reader.ajvr()));
		}			

		string dateString = reader.pzb()?.ToString();

		if (StringHelper.IsEmpty(dateString) && isNullable)
		{
			return null;
		}

		return StringHelper.IsEmpty(format)
		       	? DateTime.Parse(dateString, GetCulture(), dateTimeStyles)
		       	: DateTime.ParseExact(dateString, format, GetCulture(), dateTimeStyles);
	}
}
