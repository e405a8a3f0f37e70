/*
 * Fills a new instance of a type from JSON-like text by pattern matching instead of a parser.
 * BindFromBytes goes through each public property, looks up its camel-cased name with
 * MatchTopLevel and converts a scalar match to the property's type. When no scalar matches, it
 * cuts out a nested object with ExtractTagContent or a list of objects with ExtractTagList and
 * binds those substrings recursively. MatchTopLevel skips keys deeper than the outermost object,
 * so nested objects do not leak into their parent.
 */
using Aspose.PSD.FileFormats.Psd.Layers.SmartObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

/// <summary>
/// Represents the SerializationHelper class with methods for object deserialization.
/// </summary>
internal sealed class TemplateObjectBinder
{
	/// <summary>
	/// Deserializes an object of the given type from a JSON string using Regex.
	/// </summary>
	public static object BindFromString(string text, Type type)
	{
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
		return BindFromBytes(bytes, type);
	}

	/// <summary>
	/// Deserializes an object of the given type from a byte array JSON representation using Regex.
	/// </summary>
	public static object BindFromBytes(byte[] data, Type type)
	{
		string value;
		// The type needs a public parameterless constructor; otherwise this throws to the caller,
		// because this line sits outside the per-property try.
		var result = Activator.CreateInstance(type);
		var properties = type.GetProperties();
		foreach (var property in properties)
		{
			// An exception while binding one property is swallowed by the empty catch, so that
			// property keeps its default and the loop moves on.
			try
			{
				string key = ToCamelCase(property.Name);
				var pattern = StringTable.DecodeString(2109236077) + key + StringTable.DecodeString(2109235866);
				// The whole text is searched for every property, and only the depth check in
				// MatchTopLevel keeps keys of nested objects from being taken.
				string text = System.Text.Encoding.UTF8.GetString(data);
				var match = MatchTopLevel(text, pattern, key);
				if (match.Success)
				{
					value = match.Groups[1].Value;
					// A value that starts and ends with the decoded marker loses its first and
					// last character; any other value is re-parsed and re-formatted in turn as
					// int, long, decimal, bool and DateTime, and one literal, compared
					// case-insensitively, becomes null.
					if (value.StartsWith(StringTable.DecodeString(2109685297), StringComparison.Ordinal) && value.EndsWith(StringTable.DecodeString(2109685297), StringComparison.Ordinal))
						value = value.Substring(1, value.Length - 2);
					else if (int.TryParse(value, out int intValue))
						value = intValue.ToString();
					else if (long.TryParse(value, out long longValue))
						value = longValue.ToString();
					else if (decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal decimalValue))
						value = decimalValue.ToString();
					else if (bool.TryParse(value, out bool boolValue))
						value = boolValue.ToString();
					else if (DateTime.TryParse(value, out DateTime dateValue))
						value = dateValue.ToString();
					else if (value.Equals(StringTable.DecodeString(2109610994), StringComparison.OrdinalIgnoreCase))
						value = null;
					// Only string, int, long, decimal, bool, DateTime and Guid properties and
					// their nullable forms are set here; a failed TryParse leaves the property at
					// its default, and a property of any other type is left untouched when its key
					// matches as a scalar.
					if (property.PropertyType == typeof(string))
						property.SetValue(result, value, null);
					else if (property.PropertyType == typeof(int) || property.PropertyType == typeof(int?))
					{
						if (int.TryParse(value, out int parsedInt))
							property.SetValue(result, parsedInt, null);
					}
					else if (property.PropertyType == typeof(long) || property.PropertyType == typeof(long?))
					{
						if (long.TryParse(value, out long parsedLong))
							property.SetValue(result, parsedLong, null);
					}
					else if (property.PropertyType == typeof(decimal) || property.PropertyType == typeof(decimal?))
					{
						if (decimal.TryParse(value, out decimal parsedDecimal))
							property.SetValue(result, parsedDecimal, null);
					}
					else if (property.PropertyType == typeof(bool) || property.PropertyType == typeof(bool?))
					{
						bool parsedBool = false;
						if (bool.TryParse(value, out parsedBool))
							property.SetValue(result, parsedBool, null);
					}
					else if (property.PropertyType == typeof(DateTime) || property.PropertyType == typeof(DateTime?))
					{
						if (DateTime.TryParse(value, out DateTime parsedDate))
							property.SetValue(result, parsedDate, null);
					}
					else if (property.PropertyType == typeof(Guid) || property.PropertyType == typeof(Guid?))
					{
						if (GuidParser.TryParseGuid(value, out Guid parsedGuid))
							property.SetValue(result, parsedGuid, null);
					}
				}
				else
				{
					// No scalar matched, so the key is tried as a nested object, and a non-empty
					// substring is bound recursively to the property's own type.
					string content = ExtractTagContent(text, key);
					if (!string.IsNullOrEmpty(content))
					{
						var nested = BindFromBytes(System.Text.Encoding.UTF8.GetBytes(content.ToString()), property.PropertyType);
						property.SetValue(result, nested, null);
					}
					else
					{
						// Otherwise the key is tried as a list: the property type must be
						// creatable, implement IList and have a generic argument that gives the
						// element type, or the exception is swallowed.
						var items = ExtractTagList(text, key);
						if (items.Count > 0)
						{
							var list = Activator.CreateInstance(property.PropertyType);
							foreach (string item in items)
							{
								var element = BindFromBytes(System.Text.Encoding.UTF8.GetBytes(item.ToString()), property.PropertyType.GetGenericArguments()[0]);
								(list as IList).Add(element);
							}
							property.SetValue(result, list, null);
						}
					}
				}
			}
			catch
			{
			}
		}
		return result;
	}

	/// <summary>
	/// Extracts the JSON string for a given key from the JSON text.
	/// </summary>
	internal static string ExtractTagContent(string text, string key)
	{
		var builder = new System.Text.StringBuilder();
		try
		{
			// The pattern is escaped, so the marker, the key and the second marker match as
			// literal text.
			var found = MatchTopLevel(text, Regex.Escape(StringTable.DecodeString(2109685297) + key + StringTable.DecodeString(2109235876)), key);
			int index = found.Success ? found.Index : -1;
			if (index >= 0)
			{
				// Scanning starts key.Length + 3 characters past the match start and copies
				// characters until the brace count falls back to zero. Example: from {"b":1},...
				// the '{' makes depth 1, the '}' brings it back to 0, and {"b":1} is returned. If
				// the first character is not '{', only that one character comes back; unbalanced
				// braces run on to the end of the text.
				int position = index + key.Length + 3;
				int depth = 0;
				for (; position < text.Length; position++)
				{
					if (text[position] == '{')
						depth++;
					if (text[position] == '}')
						depth--;
					builder.Append(text[position]);
					if (depth <= 0)
						break;
				}
			}
		}
		catch
		{
		}

		// An exception during the scan still returns what was collected so far; no match gives an
		// empty string.
		return builder.ToString();
	}

	/// <summary>
	/// Extracts a list of JSON strings for a given key from the JSON text.
	/// </summary>
	internal static List<string> ExtractTagList(string text, string key)
	{
		var result = new List<string>();
		try
		{
			var found = MatchTopLevel(text, Regex.Escape(StringTable.DecodeString(2109685297) + key + StringTable.DecodeString(2109235922)), key);
			int index = found.Success ? found.Index : -1;
			if (index >= 0)
			{
				// Brackets end the scan and braces mark items: characters are kept only inside
				// braces, and each return to brace depth zero closes an item. Example:
				// [{"x":1},{"x":2}] yields {"x":1} and {"x":2}, the comma is dropped, and the ']'
				// brings the bracket depth to 0 and stops the scan. A list of plain values such as
				// [1,2] yields no items.
				int position = index + key.Length + 3;
				int bracketDepth = 0;
				int braceDepth = 0;
				var current = new System.Text.StringBuilder();
				for (; position < text.Length; position++)
				{
					if (text[position] == '[')
						bracketDepth++;
					if (text[position] == ']')
						bracketDepth--;
					if (text[position] == '{')
						braceDepth++;
					if (text[position] == '}')
						braceDepth--;
					if (braceDepth > 0)
						current.Append(text[position]);
					if (braceDepth <= 0 && current.Length > 0)
					{
						current.Append(text[position]);
						result.Add(current.ToString());
						current = new System.Text.StringBuilder();
					}
					if (bracketDepth <= 0)
						break;
				}
			}
		}
		catch
		{
		}

		return result;
	}

	private static Match MatchTopLevel(string text, string pattern, string key)
	{
		var match = Regex.Match(text, pattern);
		while (match.Success)
		{
			// Depth is measured at the key inside the matched text, or at the match start when the
			// key does not occur in it.
			int position = match.Index + Math.Max(0, match.Value.IndexOf(key, StringComparison.Ordinal));
			int depth = 0;
			bool quoted = false;
			// Counts opening and closing braces and brackets before that point, ignoring those
			// inside double-quoted strings, where a backslash skips the next character.
			for (int i = 0; i < position; i++)
			{
				if (quoted)
				{
					if (text[i] == '\\')
						i++;
					else if (text[i] == '"')
						quoted = false;
				}
				else if (text[i] == '"')
					quoted = true;
				else if (text[i] == '{' || text[i] == '[')
					depth++;
				else if (text[i] == '}' || text[i] == ']')
					depth--;
			}
			// Depth 0 or 1 means the key sits in the outermost object. Example: in
			// {"a":{"id":1},"id":2} the first id is at depth 2 and is skipped, and the second, at
			// depth 1, is returned.
			if (depth <= 1)
				return match;
			match = match.NextMatch();
		}

		// When no match qualifies, the failed final match is returned, so callers check Success.
		return match;
	}

	/// <summary>
	/// Converts the first character of a string to lowercase.
	/// </summary>
	private static string ToCamelCase(string name)
	{
		// One property name maps to a fixed key; every other name only has its first character
		// lowercased, so Width becomes width.
		if (name == StringTable.DecodeString(2109235928))
			return StringTable.DecodeString(2109235918);
		return char.ToLowerInvariant(name[0]) + name.Substring(1);
	}
}
