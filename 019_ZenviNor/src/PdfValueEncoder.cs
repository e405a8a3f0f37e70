/*
 * Turns a tree of bools, ints, floats, doubles, strings, byte arrays, string-keyed dictionaries,
 * object lists and NamedValue2 references into indented text bytes. Each value is dispatched on
 * its exact runtime type through a static encoder table. Dictionaries and lists recurse through
 * EncodeValue with tab indentation. SerializeValue then round-trips the result through text to
 * normalize it. Helpers also pick a decoding encoding from leading FE FF or FF FE bytes, escape
 * and unescape backslash and parenthesis bytes, and convert between typed and object lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal sealed class PdfValueEncoder
{
	/// <summary>
	/// Compared with typeof(T) in ConvertFromObjects to choose the path that widens boxed ints.
	/// </summary>
	internal static readonly Type DoubleType = typeof(double);

	/// <summary>
	/// Lookup is by exact type, so a List&lt;string&gt; or a derived type is not found and
	/// EncodeValue throws.
	/// </summary>
	private static Dictionary<Type, EncodeDelegate<object>> encoders = new Dictionary<Type, EncodeDelegate<object>>
	{
		{
			typeof(bool),
			EncodeBool
		},
		{
			typeof(int),
			EncodeInt
		},
		{
			typeof(float),
			EncodeFloat
		},
		{
			typeof(double),
			EncodeDouble
		},
		{
			typeof(string),
			EncodeString
		},
		{
			typeof(byte[]),
			EncodeBytes
		},
		{
			typeof(Dictionary<string, object>),
			EncodeDictionary
		},
		{
			typeof(List<object>),
			EncodeList
		},
		{
			typeof(NamedValue2),
			EncodeReference
		}
	};

	/// <summary>
	/// For FE FF or FF FE data, the two leading mark bytes are dropped before decoding. Any other
	/// data is decoded whole with the third encoding.
	/// </summary>
	public static string DecodeText(byte[] data)
	{
		Encoding encoding = DetectEncoding(data);
		if (encoding.Equals(EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923782826))) || encoding.Equals(EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320622))))
		{
			byte[] array = new byte[data.Length - 2];
			Array.Copy(data, 2, array, 0, array.Length);
			return encoding.GetString(array, 0, array.Length);
		}
		return encoding.GetString(data, 0, data.Length);
	}

	/// <summary>
	/// Convert.ToString gives True or False, which is lower-cased here.
	/// </summary>
	public static byte[] EncodeBool(object value, int indent)
	{
		return ToAsciiBytes(Convert.ToString((bool)value).ToLower());
	}

	public static byte[] EncodeReference(object value, int indent)
	{
		string text = ResourceStrings2.GetString(-923309299) + ((NamedValue2)value).GetText();
		return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetBytes(text);
	}

	public static byte[] EncodeInt(object value, int indent)
	{
		return ToAsciiBytes(Convert.ToString((int)value));
	}

	public static byte[] EncodeFloat(object value, int indent)
	{
		return ToAsciiBytes(FormatNumber((float)value));
	}

	public static byte[] EncodeDouble(object value, int indent)
	{
		return ToAsciiBytes(FormatNumber((double)value));
	}

	/// <summary>
	/// Each child of a dictionary or list passes back through here. An unregistered type raises
	/// PsdImageException naming that type. A null value fails at GetType before the table is
	/// consulted.
	/// </summary>
	public static byte[] EncodeValue(object value, int indent)
	{
		if (!encoders.ContainsKey(value.GetType()))
		{
			throw new PsdImageException(ResourceStrings2.GetString(-923777593) + value.GetType());
		}
		return encoders[value.GetType()](value, indent);
	}

	/// <summary>
	/// Encodes at depth zero, decodes the bytes to text, applies NormalizeText and encodes the text
	/// again with the same encoding, so the result can differ in length from EncodeValue's.
	/// </summary>
	public static byte[] SerializeValue(object value)
	{
		byte[] array = EncodeValue(value, 0);
		string @string = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923675293)).GetString(array, 0, array.Length);
		@string = NormalizeText(@string);
		return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923675293)).GetBytes(@string);
	}

	/// <summary>
	/// Writes an opening token at the current indent. Each pair then gets its prefixed key at
	/// indent+1, a separator chosen from the value's type, the value encoded at indent+1 and a
	/// fixed trailing token. A closing token at the current indent ends the dictionary. For
	/// example, keys of a top-level dictionary sit after one tab, and keys of a nested one after
	/// two.
	/// </summary>
	public static byte[] EncodeDictionary(object value, int indent)
	{
		List<byte> list = new List<byte>();
		byte[] collection = ToAsciiBytes(Indent(ResourceStrings2.GetString(-923784026), indent));
		// This is the same string GetSeparator returns for dictionary values, written with no
		// indentation.
		byte[] collection2 = ToAsciiBytes(Indent(ResourceStrings2.GetString(-923330412), 0));
		list.AddRange(collection);
		foreach (KeyValuePair<string, object> item in (Dictionary<string, object>)value)
		{
			string s = GetSeparator(item.Value);
			byte[] collection3 = ToAsciiBytes(Indent(ResourceStrings2.GetString(-923309299) + item.Key, indent + 1));
			list.AddRange(collection3);
			list.AddRange(ToAsciiBytes(s));
			byte[] collection4 = EncodeValue(item.Value, indent + 1);
			list.AddRange(collection4);
			list.AddRange(collection2);
		}
		byte[] collection5 = ToAsciiBytes(Indent(ResourceStrings2.GetString(-923439801), indent));
		list.AddRange(collection5);
		return list.ToArray();
	}

	/// <summary>
	/// Only the first two bytes are examined. Data shorter than two bytes, including empty data,
	/// gets the third encoding.
	/// </summary>
	public static Encoding DetectEncoding(byte[] data)
	{
		if (data.Length >= 2 && data[0] == 254 && data[1] == 255)
		{
			return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923782826));
		}
		if (data.Length >= 2 && data[0] == byte.MaxValue && data[1] == 254)
		{
			return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320622));
		}
		return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587));
	}

	/// <summary>
	/// The separator comes from the first element alone. If that element is a dictionary, every
	/// element is followed by the dictionary separator, and otherwise by the other string. An empty
	/// list uses the non-dictionary one. Elements are encoded at the list's own indent, not
	/// indent+1.
	/// </summary>
	public static byte[] EncodeList(object value, int indent)
	{
		List<byte> list = new List<byte>();
		byte[] array = ToAsciiBytes(ResourceStrings2.GetString(-923276259));
		byte[] collection = ToAsciiBytes(GetSeparator((List<object>)value));
		list.AddRange(array);
		list.AddRange(collection);
		foreach (object item in (List<object>)value)
		{
			byte[] collection2 = EncodeValue(item, indent);
			list.AddRange(collection2);
			list.AddRange(collection);
		}
		byte[] collection3;
		// Byte 10 is a line feed. When the separator starts with one, the closing token is
		// tab-indented to the list's depth; otherwise it follows inline.
		if (collection[0] == 10)
		{
			collection3 = ToAsciiBytes(Indent(ResourceStrings2.GetString(-923330056), indent));
		}
		else
		{
			collection3 = ToAsciiBytes(ResourceStrings2.GetString(-923330056));
		}
		list.AddRange(collection3);
		return list.ToArray();
	}

	/// <summary>
	/// Puts a backslash (92) before each ( (40) or ) (41) that lacks one, then wraps everything in
	/// parentheses. Example: bytes 97 40 98 become 40 97 92 40 98 41.
	/// </summary>
	public static byte[] EncodeBytes(object value, int indent)
	{
		List<byte> list = new List<byte>((byte[])value);
		// Walks backwards so that inserted escape bytes do not shift indices that are still to be
		// visited.
		for (int num = list.ToArray().Length - 1; num >= 0; num--)
		{
			if (list[num] == 40 || list[num] == 41)
			{
				// A bracket already preceded by a backslash is left as is.
				if (num == 0 || list[num - 1] != 92)
				{
					list.Insert(num, 92);
				}
			}
		}
		list.Insert(0, 40);
		list.Insert(list.Count, 41);
		return list.ToArray();
	}

	/// <summary>
	/// Encodes with the default encoding plus its preamble, then copies the bytes one position in
	/// so that ( and ) can frame them.
	/// </summary>
	public static byte[] EncodeString(object value, int indent)
	{
		byte[] bytes = EncodeTextWithPreamble((string)value, null);
		byte[] array = new byte[bytes.Length + 2];
		Array.Copy(bytes, 0, array, 1, bytes.Length);
		array[0] = 40;
		array[array.Length - 1] = 41;
		return array;
	}

	/// <summary>
	/// Builds one entry from value bytes that are already encoded: the prefixed key at indent+1,
	/// the separator, the value, then the separator again. This matches one EncodeDictionary
	/// iteration whose value is a dictionary.
	/// </summary>
	public static byte[] EncodeEntry(string key, byte[] value, int indent)
	{
		byte[] collection = ToAsciiBytes(Indent(ResourceStrings2.GetString(-923330412), 0));
		byte[] collection2 = ToAsciiBytes(Indent(ResourceStrings2.GetString(-923309299) + key, indent + 1));
		List<byte> obj = new List<byte>();
		obj.AddRange(collection2);
		obj.AddRange(collection);
		byte[] collection3 = value;
		obj.AddRange(collection3);
		obj.AddRange(collection);
		return obj.ToArray();
	}

	/// <summary>
	/// A null encoding selects the one DetectEncoding reports for FE FF data. Its preamble, if
	/// there is one, is prepended.
	/// </summary>
	public static byte[] EncodeTextWithPreamble(string text, Encoding encoding)
	{
		if (encoding == null)
		{
			encoding = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923782826));
		}
		return PrependPreamble(encoding.GetBytes(text), encoding);
	}

	/// <summary>
	/// Encodes with the encoding chosen for FF FE data, then converts those bytes to the third
	/// encoding, whose own fallback handles characters it cannot represent.
	/// </summary>
	internal static byte[] ToAsciiBytes(string text)
	{
		byte[] bytes = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320622)).GetBytes(text);
		return Encoding.Convert(EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320622)), EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)), bytes);
	}

	/// <summary>
	/// target is cleared first, so it is overwritten rather than appended to, and the same instance
	/// is returned.
	/// </summary>
	internal static List<object> CopyToObjects<T>(List<object> target, List<T> source)
	{
		target.Clear();
		foreach (T item in source)
		{
			target.Add(item);
		}
		return target;
	}

	internal static List<T> ConvertFromObjects<T>(List<object> items)
	{
		bool flag = typeof(T) == DoubleType;
		List<T> list = new List<T>();
		foreach (object item in items)
		{
			if (flag)
			{
				object item2 = ToDouble(item);
				list.Add((T)item2);
			}
			else
			{
				list.Add((T)item);
			}
		}
		return list;
	}

	/// <summary>
	/// Only a boxed int or double is accepted here. Any other boxed type, float included, throws on
	/// the unboxing cast.
	/// </summary>
	internal static double ToDouble(object value)
	{
		if (value is int num)
		{
			return num;
		}
		return (double)value;
	}

	/// <summary>
	/// The first replacement repeats until the text stops changing, so occurrences formed by an
	/// earlier pass are replaced too. The second replacement runs once.
	/// </summary>
	private static string NormalizeText(string text)
	{
		while (true)
		{
			string replaced = text.Replace(ResourceStrings2.GetString(-923309124), ResourceStrings2.GetString(-923330448));
			if (!(replaced == text))
			{
				text = replaced;
				continue;
			}
			break;
		}
		text = text.Replace(ResourceStrings2.GetString(-923777573), ResourceStrings2.GetString(-923334665));
		return text;
	}

	/// <summary>
	/// Formats with a fixed format string and the invariant culture, then turns any comma into a
	/// dot. EncodeFloat widens its float to double before calling this.
	/// </summary>
	private static string FormatNumber(double value)
	{
		return value.ToString(ResourceStrings2.GetString(-923777630), CultureInfo.InvariantCulture).Replace(',', '.');
	}

	private static string GetSeparator(List<object> items)
	{
		if (items.Count <= 0)
		{
			return ResourceStrings2.GetString(-923334665);
		}
		return GetSeparator(items[0]);
	}

	/// <summary>
	/// Only an exact Dictionary&lt;string, object&gt; gets the dictionary separator. Lists and
	/// every other type get the other string.
	/// </summary>
	private static string GetSeparator(object value)
	{
		if (value.GetType() != typeof(Dictionary<string, object>))
		{
			return ResourceStrings2.GetString(-923334665);
		}
		return ResourceStrings2.GetString(-923330412);
	}

	/// <summary>
	/// With an empty preamble, the result is a same-length copy of data.
	/// </summary>
	private static byte[] PrependPreamble(byte[] data, Encoding encoding)
	{
		byte[] preamble = encoding.GetPreamble();
		byte[] array = new byte[data.Length + preamble.Length];
		Array.Copy(preamble, 0, array, 0, preamble.Length);
		Array.Copy(data, 0, array, preamble.Length, data.Length);
		return array;
	}

	/// <summary>
	/// Adds one tab per depth level. Zero or negative depth leaves text unchanged.
	/// </summary>
	private static string Indent(string text, int depth)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < depth; i++)
		{
			stringBuilder.Append('\t');
		}
		stringBuilder.Append(text);
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Drops a backslash that precedes a backslash or an opening parenthesis and keeps the byte
	/// that follows it. The last byte is always appended as is, so at least one byte is expected.
	/// Example: 97 92 40 98 becomes 97 40 98. If the escaped byte is the final one, the loop breaks
	/// and that byte is still added.
	/// </summary>
	public static byte[] UnescapeBytes(byte[] data)
	{
		List<byte> list = new List<byte>();
		for (int i = 0; i < data.Length - 1; i++)
		{
			if (data[i] == 92 && (data[i + 1] == 92 || data[i + 1] == 40))
			{
				i++;
				if (i + 1 == data.Length)
				{
					break;
				}
			}
			list.Add(data[i]);
		}
		list.Add(data[data.Length - 1]);
		return list.ToArray();
	}

	/// <summary>
	/// Puts a backslash before each backslash or opening parenthesis. The final byte is copied
	/// without checking. Example: 97 40 98 becomes 97 92 40 98.
	/// </summary>
	public static byte[] EscapeBytes(byte[] data)
	{
		List<byte> list = new List<byte>();
		for (int i = 0; i < data.Length - 1; i++)
		{
			if (data[i] == 92 || data[i] == 40)
			{
				list.Add(92);
			}
			list.Add(data[i]);
		}
		list.Add(data[data.Length - 1]);
		return list.ToArray();
	}

	/// <summary>
	/// The table instantiates this with object, so each encoder casts its value itself.
	/// </summary>
	private delegate byte[] EncodeDelegate<T>(T value, int indent);
}
