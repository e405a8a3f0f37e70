/*
 * Pulls HTML-like tags one at a time out of a string. NextTag skips text until the next '<'.
 * ParseTag then matches a regular expression from that position and advances _index past the
 * match. The captured name and attributes become a Tag, whose name and attribute keys are
 * upper-cased.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;

internal sealed class TagParser
{
	readonly string _text;
	int _index;

	public TagParser(string text)
	{
		// A null input is treated as an empty string, so NextTag then returns null at once.
		_text = text == null ? string.Empty : text;
		_index = 0;
	}

	public sealed class Tag
	{
		readonly string _name;
		readonly bool _isClosing;
		readonly Dictionary<string, string> _properties;

		public Tag(string name, IDictionary<string, string> properties)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException();
			}

			// A leading '/' marks a closing tag and is removed from the stored name; a name that
			// is only "/" throws.
			_isClosing = name.StartsWith("/", true, CultureInfo.CurrentCulture);
			if (_isClosing)
			{
				if (name.Length == 1)
				{
					throw new ArgumentException();
				}
			}

			if (_isClosing)
			{
				_name = name.Substring(1).ToUpperInvariant();
			}
			else
			{
				_name = name.ToUpperInvariant();
			}

			_properties = new Dictionary<string, string>();
			if (properties != null)
			{
				foreach (KeyValuePair<string, string> property in properties)
				{
					// Keys are upper-cased, so "id" and "ID" collapse into one entry and the later
					// value wins.
					_properties[property.Key.ToUpperInvariant()] = property.Value;
				}
			}
		}
	}

	public Tag NextTag()
	{
		while (_index < _text.Length)
		{
			if (_text[_index] == '<')
			{
				return ParseTag();
			}
			_index++;
		}
		return null;
	}

	Tag ParseTag()
	{
		// Quoted values may contain only letters, digits, '_', space and '-'; other values are
		// matched unquoted up to the next '='.
		Regex re = new Regex("<(/?[A-Za-z][^ />]*|!DOCTYPE)( +(.*?)(=(\"[A-Za-z0-9_ -]*?\"|'[A-Za-z0-9_ -]*?'|[^=]*?)?)?)*? *(/? *)>", RegexOptions.None, TimeSpan.FromHours(10));
		Match m = re.Match(_text, _index);
		if (m != null)
		{
			if (m.Success)
			{
				string name = m.Groups[1].Value;
				// Match searches forward from _index, and _index moves to the end of the match so
				// the next call resumes after this tag.
				_index = m.Index + m.Length;
				Dictionary<string, string> properties = new Dictionary<string, string>();
				for (int i = 0; i < m.Groups[3].Captures.Count; i++)
				{
					string propertyName = m.Groups[3].Captures[i].Value;
					// Group 2 holds each whole attribute, group 3 its name and group 5 its value;
					// FindValue pairs them by position.
					string propertyValue = FindValue(m.Groups[5].Captures, m.Groups[2].Captures[i]);
					bool startsWithSingleQuote = propertyValue.StartsWith("'", true, CultureInfo.CurrentCulture);
					bool startsWithDoubleQuote = propertyValue.StartsWith("\"", true, CultureInfo.CurrentCulture);
					if (startsWithSingleQuote || startsWithDoubleQuote)
					{
						// Strips the first and last characters, so 'a b' becomes a b.
						propertyValue = propertyValue.Substring(1, propertyValue.Length - 2);
					}
					properties[propertyName] = propertyValue;
				}
				return new Tag(name, properties);
			}
		}
		// When no tag matches, null is returned and _index is left unchanged.
		return null;
	}

	static string FindValue(CaptureCollection values, Capture attribute)
	{
		foreach (Capture value in values)
		{
			// A value belongs to an attribute when it starts after the attribute's start and ends
			// inside it; an attribute with no such value gets an empty string.
			if (value.Index > attribute.Index && value.Index + value.Length <= attribute.Index + attribute.Length)
			{
				return value.Value;
			}
		}
		return string.Empty;
	}
}
