/*
 * Fills a new object's public properties from JSON-like text by pattern matching rather than full
 * parsing. DeserializeBytes turns each property name into a camel-case key, looks for a top-level
 * match through MatchTopLevel and converts the captured scalar to the property type. When no
 * scalar matches, it tries a nested object with ExtractBlock and then an array of objects with
 * ExtractList, and deserializes each piece recursively. Every scan shares TrackQuote, so brackets
 * and braces inside string values are not counted. Failures are swallowed, which leaves the
 * affected property at its default.
 */
using System;

internal sealed class StringBinder
{
	internal static string ExtractBlock(string text, string name)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		try
		{
			System.Text.RegularExpressions.Match found = MatchTopLevel(text, System.Text.RegularExpressions.Regex.Escape(StringPool.Lookup(-187751795) + name + StringPool.Lookup(-188227412)), name);
			int start = found.Success ? found.Index : -1;
			if (start >= 0)
			{
				int depth = 0;
				bool inString = false;
				bool escaped = false;
				// The scan starts name.Length + 3 characters past the match start, which skips the
				// matched prefix. If the first scanned character is not '{', depth is still zero,
				// so only that one character is returned.
				for (int i = start + name.Length + 3; i < text.Length; i++)
				{
					TrackQuote(text[i], ref inString, ref escaped);
					if (!inString && text[i] == '{')
					{
						depth++;
					}
					if (!inString && text[i] == '}')
					{
						depth--;
					}
					stringBuilder.Append(text[i]);
					// Stops once depth returns to zero, so nested objects stay inside the block.
					// Braces inside string values are not counted.
					if (depth <= 0)
					{
						break;
					}
				}
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	internal static System.Collections.Generic.List<string> ExtractList(string text, string name)
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		try
		{
			System.Text.RegularExpressions.Match found = MatchTopLevel(text, System.Text.RegularExpressions.Regex.Escape(StringPool.Lookup(-187751795) + name + StringPool.Lookup(-188227402)), name);
			int start = found.Success ? found.Index : -1;
			if (start >= 0)
			{
				// Bracket depth ends the scan when the array closes, and brace depth decides which
				// characters belong to an element.
				int bracketDepth = 0;
				int braceDepth = 0;
				bool inString = false;
				bool escaped = false;
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				for (int i = start + name.Length + 3; i < text.Length; i++)
				{
					TrackQuote(text[i], ref inString, ref escaped);
					if (!inString && text[i] == '[')
					{
						bracketDepth++;
					}
					if (!inString && text[i] == ']')
					{
						bracketDepth--;
					}
					if (!inString && text[i] == '{')
					{
						braceDepth++;
					}
					if (!inString && text[i] == '}')
					{
						braceDepth--;
					}
					// Characters outside braces are never kept, so only object elements are
					// collected. For [{"x":1},{"x":2}] the list gets {"x":1} and {"x":2}, while a
					// scalar array such as [1,2] gives nothing.
					if (braceDepth > 0)
					{
						stringBuilder.Append(text[i]);
					}
					// At the closing brace braceDepth has already dropped to 0, so that brace is
					// appended here rather than by the check above.
					if (braceDepth <= 0 && stringBuilder.Length > 0)
					{
						stringBuilder.Append(text[i]);
						list.Add(stringBuilder.ToString());
						stringBuilder = new System.Text.StringBuilder();
					}
					if (bracketDepth <= 0)
					{
						break;
					}
				}
			}
		}
		catch
		{
		}
		return list;
	}

	/// <summary>
	/// Steps the string state over one character: a '"' opens or closes a string value, and inside
	/// one a backslash escapes the next character.
	/// </summary>
	private static void TrackQuote(char c, ref bool inString, ref bool escaped)
	{
		if (escaped)
		{
			escaped = false;
		}
		else if (inString && c == '\\')
		{
			escaped = true;
		}
		else if (c == '"')
		{
			inString = !inString;
		}
	}

	private static System.Text.RegularExpressions.Match MatchTopLevel(string text, string pattern, string name)
	{
		System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(text, pattern);
		while (match.Success)
		{
			// Depth is measured at the name inside the match, or at the match start when the name
			// is not found in it.
			int position = match.Index + System.Math.Max(0, match.Value.IndexOf(name, System.StringComparison.Ordinal));
			int depth = 0;
			bool inString = false;
			bool escaped = false;
			for (int i = 0; i < position; i++)
			{
				TrackQuote(text[i], ref inString, ref escaped);
				if (!inString && (text[i] == '{' || text[i] == '['))
				{
					depth++;
				}
				if (!inString && (text[i] == '}' || text[i] == ']'))
				{
					depth--;
				}
			}
			// Depth 1 is directly inside the outermost object and 0 is outside any. So in
			// {"a":{"id":1},"id":2}, a search for id skips the nested key and returns the second
			// one.
			if (depth <= 1)
			{
				return match;
			}
			match = match.NextMatch();
		}
		// When no match is shallow enough, the final failed match is returned, so callers see
		// Success as false.
		return match;
	}

	private static string ToCamelCase(string name)
	{
		if (name == StringPool.Lookup(-188227400))
		{
			return StringPool.Lookup(-188227446);
		}
		// Apart from the one pooled special case, only the first character is lowered, so
		// FirstName becomes firstName.
		return string.Concat(char.ToLowerInvariant(name[0]).ToString(), name.Substring(1));
	}

	public static object Deserialize(string text, System.Type type)
	{
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
		return DeserializeBytes(bytes, type);
	}

	public static object DeserializeBytes(byte[] data, System.Type type)
	{
		// The instance is created outside the per-property try, so a type without a usable
		// parameterless constructor throws to the caller.
		object newInstance = System.Activator.CreateInstance(type);
		System.Reflection.PropertyInfo[] properties = type.GetProperties();
		foreach (System.Reflection.PropertyInfo propertyInfo in properties)
		{
			try
			{
				string name = ToCamelCase(propertyInfo.Name);
				string pattern = StringPool.Lookup(-187825226) + name + StringPool.Lookup(-188227352);
				string text = System.Text.Encoding.UTF8.GetString(data);
				System.Text.RegularExpressions.Match match = MatchTopLevel(text, pattern, name);
				if (match.Success)
				{
					string value = match.Groups[1].Value;
					int result;
					long result2;
					decimal result3;
					bool result4;
					System.DateTime result5;
					// A value wrapped in the pooled delimiter loses its first and last characters.
					// Otherwise int, long, decimal, bool and date parses are tried in that order,
					// and the result is rewritten as text for the typed branches below. Only the
					// decimal parse uses the invariant culture; the others use the current
					// culture.
					if (value.StartsWith(StringPool.Lookup(-187751795), System.StringComparison.Ordinal) && value.EndsWith(StringPool.Lookup(-187751795), System.StringComparison.Ordinal))
					{
						value = value.Substring(1, value.Length - 2);
					}
					else if (int.TryParse(value, out result))
					{
						value = result.ToString();
					}
					else if (long.TryParse(value, out result2))
					{
						value = result2.ToString();
					}
					else if (decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out result3))
					{
						value = result3.ToString(System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (bool.TryParse(value, out result4))
					{
						value = result4.ToString();
					}
					else if (System.DateTime.TryParse(value, out result5))
					{
						value = result5.ToString();
					}
					else if (value.Equals(StringPool.Lookup(-187763071), System.StringComparison.OrdinalIgnoreCase))
					{
						value = null;
					}

					// Example: a captured 42 for a long property passes int.TryParse, is rewritten
					// as "42" and is then stored as 42L. A captured 3.5 for an int property fails
					// the int parse, and the property keeps its default.
					if (propertyInfo.PropertyType == typeof(string))
					{
						propertyInfo.SetValue(newInstance, value, null);
					}
					else if (propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(int?))
					{
						if (int.TryParse(value, out result))
						{
							propertyInfo.SetValue(newInstance, result, null);
						}
					}
					else if (propertyInfo.PropertyType == typeof(long) || propertyInfo.PropertyType == typeof(long?))
					{
						if (long.TryParse(value, out result2))
						{
							propertyInfo.SetValue(newInstance, result2, null);
						}
					}
					else if (propertyInfo.PropertyType == typeof(decimal) || propertyInfo.PropertyType == typeof(decimal?))
					{
						if (decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out result3))
						{
							propertyInfo.SetValue(newInstance, result3, null);
						}
					}
					else if (propertyInfo.PropertyType == typeof(bool) || propertyInfo.PropertyType == typeof(bool?))
					{
						result4 = false;
						if (bool.TryParse(value, out result4))
						{
							propertyInfo.SetValue(newInstance, result4, null);
						}
					}
					else if (propertyInfo.PropertyType == typeof(System.DateTime) || propertyInfo.PropertyType == typeof(System.DateTime?))
					{
						if (System.DateTime.TryParse(value, out result5))
						{
							propertyInfo.SetValue(newInstance, result5, null);
						}
					}
					else
					{
						// Property types not handled in these branches, such as double or enums,
						// are left at their default.
						System.Guid result6;
						if ((propertyInfo.PropertyType == typeof(System.Guid) || propertyInfo.PropertyType == typeof(System.Guid?)) && GuidParser.TryParseGuid(value, out result6))
						{
							propertyInfo.SetValue(newInstance, result6, null);
						}
					}
				}
				else
				{
					string block = ExtractBlock(text, name);
					if (!string.IsNullOrEmpty(block))
					{
						object value2 = DeserializeBytes(System.Text.Encoding.UTF8.GetBytes(block.ToString()), propertyInfo.PropertyType);
						propertyInfo.SetValue(newInstance, value2, null);
					}
					else
					{
						System.Collections.Generic.List<string> list = ExtractList(text, name);
						if (list.Count > 0)
						{
							// The property type must be constructible and implement IList with a
							// generic argument, such as List<T>. Otherwise the exception is
							// swallowed and the property stays unset.
							object obj2 = System.Activator.CreateInstance(propertyInfo.PropertyType);
							foreach (string item in list)
							{
								object obj = DeserializeBytes(System.Text.Encoding.UTF8.GetBytes(item.ToString()), propertyInfo.PropertyType.GetGenericArguments()[0]);
								(obj2 as System.Collections.IList).Add(obj);
							}
							propertyInfo.SetValue(newInstance, obj2, null);
						}
					}
				}
			}
			catch
			{
			}
		}
		return newInstance;
	}
}
