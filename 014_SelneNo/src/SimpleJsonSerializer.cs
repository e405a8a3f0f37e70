/*
 * Builds JSON-like text by hand: SerializeObject writes generic sequences as arrays and other
 * objects as their reflected public properties, while SerializeValue formats nulls, strings,
 * booleans, common numbers, DateTime and enums and hands anything else back to SerializeObject, so
 * nesting recurses between the two.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

internal sealed class SimpleJsonSerializer
{
	public static string SerializeObject(object value)
	{
		bool isNull = value == null;
		string result;
		if (isNull)
		{
			// A top-level null gives an empty string, while a nested null goes through
			// SerializeValue and gets its decoded token.
			result = string.Empty;
		}
		else
		{
			Type type = value.GetType();
			bool isGenericType = type.IsGenericType && value is IEnumerable;
			// Any generic sequence is written as an array; a generic type that isn't IEnumerable,
			// such as a key-value pair, is written as an object.
			if (isGenericType)
			{
				StringBuilder stringBuilder = new StringBuilder(StringDecoder.DecodeString(312676437));
				foreach (object item in ((IEnumerable)value))
				{
					stringBuilder.Append(SerializeValue(item));
					// A separator follows every item and the last one is trimmed afterwards, so
					// items 1 and 2 end up as 1,2 inside the brackets.
					stringBuilder.Append(Separator.ToString());
				}
				bool endsWithSeparator = stringBuilder[stringBuilder.Length - 1] == Separator;
				if (endsWithSeparator)
				{
					stringBuilder.Remove(stringBuilder.Length - 1, 1);
				}
				stringBuilder.Append(']');
				result = stringBuilder.ToString();
			}
			else
			{
				StringBuilder stringBuilder2 = new StringBuilder(StringDecoder.DecodeString(312507106));
				PropertyInfo[] properties = type.GetProperties();
				int i = 0;
				while (i < properties.Length)
				{
					PropertyInfo propertyInfo = properties[i];
					object propertyValue = propertyInfo.GetValue(value, null);
					stringBuilder2.AppendFormat(StringDecoder.DecodeString(313146683), propertyInfo.Name, SerializeValue(propertyValue));
					// Separators go only between properties, unlike the array branch, so nothing
					// needs trimming.
					bool hasMore = i < properties.Length - 1;
					if (hasMore)
					{
						stringBuilder2.Append(SimpleJsonSerializer.Separator);
					}
					i++;
				}
				stringBuilder2.Append('}');
				result = stringBuilder2.ToString();
			}
		}
		return result;
	}

	private static string SerializeValue(object value)
	{
		bool isNull = value == null;
		string result;
		if (isNull)
		{
			result = StringDecoder.DecodeString(312692139);
		}
		else
		{
			bool isString = value is string;
			if (isString)
			{
				result = StringDecoder.DecodeString(312678077) + EscapeString(value.ToString()) + StringDecoder.DecodeString(312678077);
			}
			else
			{
				bool isBool = value is bool;
				if (isBool)
				{
					// Boolean ToString yields True or False, lowered to true and false.
					result = value.ToString().ToLower();
				}
				else
				{
					// Other numeric types, such as short, fall through to SerializeObject.
					bool isNumber = value is int || value is long || value is float || value is double || value is decimal;
					if (isNumber)
					{
						// The invariant culture keeps the decimal point a dot in any locale, so
						// 1.5 never becomes 1,5.
						result = Convert.ToString(value, CultureInfo.InvariantCulture);
					}
					else
					{
						bool isDateTime = value is DateTime;
						if (isDateTime)
						{
							// The DateTime is formatted with a decoded pattern and wrapped in the
							// same quote token as strings.
							result = StringDecoder.DecodeString(312678077) + ((DateTime)value).ToString(StringDecoder.DecodeString(313146571)) + StringDecoder.DecodeString(312678077);
						}
						else if (value is Enum)
						{
							// An enum is written as its underlying number.
							result = ((Enum)value).ToString("D");
						}
						else
						{
							result = SerializeObject(value);
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Backslash, double quote and control characters are escaped, so a"b becomes a\"b and a tab
	/// becomes \u0009. Other characters are copied unchanged.
	/// </summary>
	private static string EscapeString(string value)
	{
		StringBuilder stringBuilder = new StringBuilder();
		string text = value;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c < ' ')
			{
				stringBuilder.Append("\\u").Append(((int)c).ToString("x4"));
				continue;
			}
			bool needsEscape = c == '\\' || c == '"';
			if (needsEscape)
			{
				stringBuilder.Append('\\');
			}
			stringBuilder.Append(c);
		}
		return stringBuilder.ToString();
	}

	public static readonly char Separator = ',';
}
