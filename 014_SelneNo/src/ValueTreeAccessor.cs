/*
 * Parses a token stream from a ByteStreamReader into a tree of Dictionary<string, object>,
 * List<object> and leaf values, and provides static helpers to read, write, copy and merge that
 * tree. Paths are consumed from the front: each step first tries KeyPattern against a dictionary,
 * then IndexPattern against a list, and recurses on whatever follows the match. GetColor turns a
 * stored color entry into a Color through ColorFromModel. The parser recurses through ReadObject,
 * which hands end markers and map keys back as PdfToken so the list and dictionary readers can
 * tell where they stop.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

[Tag]
internal sealed class ValueTreeAccessor
{
	/// <summary>
	/// Built once and shared. ResolvePath and SetValue parse the index group of its match with
	/// int.Parse under invariant culture.
	/// </summary>
	private static readonly Regex IndexPattern = new Regex(StringDecoder.DecodeString(312895715), RegexOptions.Compiled | RegexOptions.CultureInvariant);

	private static readonly Regex KeyPattern = new Regex(StringDecoder.DecodeString(312895624), RegexOptions.Compiled | RegexOptions.CultureInvariant);

	/// <summary>
	/// The only instance state; every read method pulls tokens from it in order.
	/// </summary>
	private ByteStreamReader reader;

	public ValueTreeAccessor(ByteStreamReader reader)
	{
		this.reader = reader;
	}

	/// <summary>
	/// These typed getters cast ResolvePath's result directly, so a node of another type throws
	/// InvalidCastException and a null node comes back as null.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, object> GetDictionary(object root, string path)
	{
		System.Collections.Generic.Dictionary<string, object> result = (System.Collections.Generic.Dictionary<string, object>)ResolvePath(root, path);
		return result;
	}

	public static List<object> GetList(object root, string path)
	{
		List<object> result = (List<object>)ResolvePath(root, path);
		return result;
	}

	public static byte[] GetBytes(object root, string path)
	{
		byte[] result = (byte[])ResolvePath(root, path);
		return result;
	}

	public static string GetString2(object root, string path)
	{
		string result = (string)ResolvePath(root, path);
		return result;
	}

	public static SelneNo.Color GetColor(object root, string path)
	{
		System.Collections.Generic.Dictionary<string, object> colorData = GetDictionary(root, path);
		int model = -1;
		List<object> components = null;
		// The model number and component list come from paired keys. If the first component key is
		// present, its pair is used and the second is not checked.
		if (colorData.ContainsKey(StringDecoder.DecodeString(312890024)))
		{
			model = (int)colorData[StringDecoder.DecodeString(312975281)];
			components = colorData[StringDecoder.DecodeString(312890024)] as List<object>;
		}
		else if (colorData.ContainsKey(StringDecoder.DecodeString(312694656)))
		{
			model = (int)colorData[StringDecoder.DecodeString(312690894)];
			components = colorData[StringDecoder.DecodeString(312694656)] as List<object>;
		}

		return ColorFromModel(model, components);
	}

	public static SelneNo.Color ColorFromModel(int model, List<object> components)
	{
		// Components are overwritten in place with doubles, so the caller's list, and any tree
		// holding it, is changed.
		for (int i = 0; i < components.Count; i++)
		{
			components[i] = PdfValueSerializer.ToDouble(components[i]);
		}
		// Component 0 is alpha in every model. Scaled values round to the nearest even integer at
		// midpoints, so 0.5 gives 128 from 127.5.
		if (model == 0)
		{
			int alpha = (int)System.Math.Round((double)components[0] * 255.0);
			int gray = (int)System.Math.Round((double)components[1] * 255.0);

			SelneNo.Color color = SelneNo.Color.FromArgb(alpha, gray, gray, gray);

			return color;
		}
		if (model == 1)
		{
			int alpha = (int)System.Math.Round((double)components[0] * 255.0);
			int red = (int)System.Math.Round((double)components[1] * 255.0);
			int green = (int)System.Math.Round((double)components[2] * 255.0);
			int blue = (int)System.Math.Round((double)components[3] * 255.0);

			SelneNo.Color color = SelneNo.Color.FromArgb(alpha, red, green, blue);

			return color;
		}
		if (model == 2)
		{
			int alpha = (int)System.Math.Round((double)components[0] * 255.0);
			byte cyan = (byte)System.Math.Round((double)components[1] * 255.0);
			byte magenta = (byte)System.Math.Round((double)components[2] * 255.0);
			byte yellow = (byte)System.Math.Round((double)components[3] * 255.0);
			byte black = (byte)System.Math.Round((double)components[4] * 255.0);
			byte red;
			byte green;
			byte blue;
			ColorConverter.CmykToRgb(cyan, magenta, yellow, black, out red, out green, out blue);

			return SelneNo.Color.FromArgb(alpha, red, green, blue);
		}
		// Lab values go to ColorConverter unscaled, through LabToPelvilia and then PelviliaToRgb,
		// both with WhitePoint.D65; only alpha is scaled.
		if (model == 3)
		{
			int alpha = (int)System.Math.Round((double)components[0] * 255.0);
			double lightness = (double)components[1];
			double aAxis = (double)components[2];
			double bAxis = (double)components[3];

			double x;
			double y;
			double z;

			ColorConverter.LabToPelvilia(lightness, aAxis, bAxis, out x, out y, out z, WhitePoint.D65);
			byte red;
			byte green;
			byte blue;

			ColorConverter.PelviliaToRgb(x, y, z, out red, out green, out blue, WhitePoint.D65);

			return SelneNo.Color.FromArgb(alpha, red, green, blue);
		}
		// Any model outside 0 to 3 throws PsdImageException.
		System.String message = StringDecoder.DecodeString(312895657);

		throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(message);
	}

	public static object ResolvePath(object root, string path)
	{
		// An empty or null path ends the walk and returns the current node; this is how each
		// recursive step finishes.
		if (string.IsNullOrEmpty(path))
		{
			return root;
		}
		Match match = null;
		match = KeyPattern.Match(path);
		if (match != null)
		{
			if (match.Success)
			{
				string key = match.Groups[StringDecoder.DecodeString(312895501)].Value;
				// match.Length characters are stripped from the front, so a match is treated as a
				// path prefix. A missing key throws KeyNotFoundException, and a non-dictionary
				// root throws InvalidCastException.
				return ResolvePath(((Dictionary<string, object>)root)[key], path.Substring(match.Length));
			}
		}
		match = IndexPattern.Match(path);
		if (match != null && match.Success)
		{
			int index = int.Parse(match.Groups[StringDecoder.DecodeString(312694252)].Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo);
			// An index at or past the list's Count throws ArgumentOutOfRangeException.
			return ResolvePath(((List<object>)root)[index], path.Substring(match.Length));
		}
		// A remainder equal to this fixed string decodes the current byte array as text; no other
		// leaf type is converted.
		if (path.Equals(StringDecoder.DecodeString(312957639)))
		{
			return DecodeTextBytes((byte[])root);
		}
		System.String message = StringDecoder.DecodeString(312895491) + path;

		throw new System.Exception(message);
	}

	/// <summary>
	/// For a value-type T, a null node throws NullReferenceException on unboxing.
	/// </summary>
	public static T GetAs<T>(object root, string path)
	{
		T result = (T)ResolvePath(root, path);
		return result;
	}

	public static void SetValue(object root, string path, object value)
	{
		Match match = KeyPattern.Match(path);
		string rest;
		if (match != null)
		{
			if (match.Success)
			{
				string key = match.Groups[StringDecoder.DecodeString(312895501)].Value;
				rest = path.Substring(match.Length);
				// A remainder that is empty or equals the text suffix stores value at this step,
				// so a value sent to a text path is written raw, not encoded.
				if (string.IsNullOrEmpty(rest) || rest.Equals(StringDecoder.DecodeString(312957639)))
				{
					((Dictionary<string, object>)root)[key] = value;
					return;
				}
				SetValue(((Dictionary<string, object>)root)[key], rest, value);
				return;
			}
		}
		match = IndexPattern.Match(path);
		if (match != null && match.Success)
		{
			int index = int.Parse(match.Groups[StringDecoder.DecodeString(312694252)].Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo);

			rest = path.Substring(match.Length);

			if (string.IsNullOrEmpty(rest) || rest.Equals(StringDecoder.DecodeString(312957639)))
			{
				((List<object>)root)[index] = value;
				return;
			}
			SetValue(((List<object>)root)[index], rest, value);
			return;
		}
		string message = StringDecoder.DecodeString(312895491) + path;
		throw new System.Exception(message);
	}

	/// <summary>
	/// Returns a deep copy of target with source merged in. Dictionaries present under the same key
	/// in both merge recursively. Any other source value replaces the entry with a copy. Neither
	/// input is modified. A source dictionary over a non-dictionary target value replaces it.
	/// </summary>
	public static Dictionary<string, object> MergeDictionaries(object target, object source)
	{
		// Target is cloned first so that source entries overwrite the copy. The cast throws
		// InvalidCastException when target is not a dictionary.
		Dictionary<string, object> dictionary1 = (Dictionary<string, object>)CloneValue(target);

		Dictionary<string, object> dictionary2 = (Dictionary<string, object>)source;
		foreach (KeyValuePair<string, object> keyValuePair in dictionary2)
		{
			// Example: target {a:{x:1,y:2}} with source {a:{y:3}} gives {a:{x:1,y:3}}, while
			// source {a:5} gives {a:5}.
			if (keyValuePair.Value is Dictionary<string, object> && dictionary1.ContainsKey(keyValuePair.Key) && dictionary1[keyValuePair.Key] is Dictionary<string, object>)
				dictionary1[keyValuePair.Key] = MergeDictionaries(dictionary1[keyValuePair.Key], dictionary2[keyValuePair.Key]);
			else
				dictionary1[keyValuePair.Key] = CloneValue(dictionary2[keyValuePair.Key]);
		}
		return dictionary1;
	}

	/// <summary>
	/// Lists and dictionaries are copied deeply. Strings, numbers, booleans, TextHolder2 and byte
	/// arrays return the same object, so byte arrays stay shared between copies. Null and any other
	/// type throw.
	/// </summary>
	public static object CloneValue(object value)
	{
		Dictionary<string, object> dictionary1;
		// Only the listed types pass through; a long or float value, for instance, falls through
		// to the throw.
		if (value is double || value is string || value is int || value is bool || value is TextHolder2)
		{
			return value;
		}
		if (value is byte[])
		{
			byte[] bytes = (byte[])value;

			return bytes;
		}
		if (value is List<object>)
		{
			List<object> list1 = (List<object>)value;
			List<object> list2 = new List<object>(list1.Count);
			List<object>.Enumerator enumerator = list1.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					object item = enumerator.Current;
					list2.Add(CloneValue(item));
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			return list2;
		}
		if (value is Dictionary<string, object>)
		{
			dictionary1 = (Dictionary<string, object>)value;
			// The copy uses the default string comparer, not the source dictionary's comparer.
			Dictionary<string, object> dictionary2 = new Dictionary<string, object>(dictionary1.Count);
			foreach (KeyValuePair<string, object> keyValuePair in dictionary1)
				dictionary2.Add(keyValuePair.Key, CloneValue(keyValuePair.Value));
			return dictionary2;
		}
		string message = StringDecoder.DecodeString(312895548) + ((value != null) ? value.ToString() : null);

		throw new System.Exception(message);
	}

	/// <summary>
	/// Reads one top-level value from the current reader position.
	/// </summary>
	public object ReadValue()
	{
		object value = ReadObject();
		return value;
	}

	protected PdfToken ReadToken()
	{
		PdfToken token = PdfToken.Read(reader);
		return token;
	}

	protected PdfToken ReadNonWhitespaceToken()
	{
		PdfToken token = ReadToken();
		// Whitespace tokens are skipped one by one until a token of another kind arrives.
		for (; token.GetKind() == TokenKind.Whitespace; token = ReadToken())
		{
			continue;
		}
		return token;
	}

	protected object ReadObject()
	{
		PdfToken token = ReadNonWhitespaceToken();
		// Tokens for which IsBoolean is true return their GetValue() as the node.
		if (token.IsBoolean())
		{
			return token.GetValue();
		}
		if (token.GetKind() == TokenKind.StartList)
		{
			return ReadList();
		}
		if (token.GetKind() == TokenKind.StartDict)
		{
			return ReadDictionary();
		}
		// End markers and map keys come back as PdfToken so that ReadList and ReadDictionary can
		// detect where a container ends or a name value appears. Any other token kind throws
		// ParseException.
		if (token.GetKind() == TokenKind.EndList || token.GetKind() == TokenKind.EndDict)
		{
			return token;
		}
		if (token.GetKind() == TokenKind.MapKey)
		{
			return token;
		}
		string prefix = StringDecoder.DecodeString(312896451);
		string tokenText;
		if (token == null)
		{
			tokenText = null;
		}
		else
		{
			tokenText = token.ToString();
		}
		throw new ParseException(prefix + tokenText);
	}

	protected List<object> ReadList()
	{
		List<object> list = new List<object>();
		while (true)
		{
			object item = ReadObject();
			// Nested containers arrive as List or Dictionary objects and are added; only a bare
			// token ends the loop. A start-list token, two values and an end-list token give a
			// two-item list. An EndDict or MapKey token here throws instead.
			if (item is PdfToken)
			{
				PdfToken token = (PdfToken)item;
				if (token.GetKind() != TokenKind.EndList)
					throw new ParseException(StringDecoder.DecodeString(312896451) + token?.ToString() + StringDecoder.DecodeString(312896491));
				return list;
			}
			list.Add(item);
		}
	}

	protected Dictionary<string, object> ReadDictionary()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		while (true)
		{
			// Whitespace is skipped before the key. EndDict closes the dictionary, and any token
			// other than MapKey throws.
			PdfToken key = ReadNonWhitespaceToken();
			if (key.GetKind() == TokenKind.EndDict)
			{
				return dictionary;
			}
			if (key.GetKind() != TokenKind.MapKey)
			{
				string prefix = StringDecoder.DecodeString(312896451);
				string keyText;
				if (key == null)
					keyText = null;
				else
					keyText = key.ToString();
				throw new ParseException(prefix + keyText + StringDecoder.DecodeString(312896506));
			}

			object value = ReadObject();

			// A map-key token in value position is stored as a TextHolder2 of its string, while
			// end markers throw. Add throws ArgumentException on a duplicate key.
			if (value is PdfToken && ((PdfToken)value).GetKind() == TokenKind.MapKey)
			{
				object text = ((PdfToken)value).GetValue();
				dictionary.Add((string)key.GetValue(), new TextHolder2((string)text));
			}
			else
			{
				if (value is PdfToken)
					throw new ParseException(StringDecoder.DecodeString(312896451) + ((PdfToken)value)?.ToString() + StringDecoder.DecodeString(312896416));
				dictionary.Add((string)key.GetValue(), value);
			}
		}
	}

	private static string DecodeTextBytes(byte[] data)
	{
		// The bytes 0xFE 0xFF mark big-endian UTF-16, decoded after skipping those two bytes. 0xFF
		// 0xFE use the named encoding the same way, and anything else throws. An empty array
		// throws IndexOutOfRangeException at the first check.
		if (data[0] == 254 && data[1] == byte.MaxValue)
		{
			return Encoding.BigEndianUnicode.GetString(data, 2, data.Length - 2);
		}
		if (data[0] == byte.MaxValue && data[1] == 254)
			return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312959887)).GetString(data, 2, data.Length - 2);
		throw new System.Exception(StringDecoder.DecodeString(312896320) + EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312896270)).GetString(data, 0, data.Length));
	}
}
