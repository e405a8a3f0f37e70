/*
 * Turns nested values into a tab-indented, text-like byte form and includes helpers for the
 * reverse direction. SerializeValue dispatches on the exact runtime type through the _converters
 * table, and the dictionary and list serializers call back into it for each element. That makes it
 * the recursive core, with level controlling indentation. SerializeToBytes is the top-level entry
 * and post-processes the joined text with CleanEmptySequences. The other helpers pick a text
 * encoding from a two-byte prefix, escape or unescape backslash and bracket bytes, and convert
 * between List<object> and typed lists.
 */
using SelneNo.CoreExceptions.ImageFormats;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

[Label]
internal sealed class PrimitiveSerializer
{
  /// <summary>
  /// ToTypedList compares against this to decide whether elements need numeric widening.
  /// </summary>
  internal static readonly Type DOUBLE_TYPE = typeof (double);
  /// <summary>
  /// Keys are exact runtime types, so a subclass or another generic list or dictionary type is not
  /// found and SerializeValue throws.
  /// </summary>
  private static Dictionary<Type, PrimitiveSerializer.SerializerDelegate<object>> _converters = new Dictionary<Type, PrimitiveSerializer.SerializerDelegate<object>>()
  {
    {
      typeof (bool),
      new PrimitiveSerializer.SerializerDelegate<object>(PrimitiveSerializer.SerializeBool)
    },
    {
      typeof (int),
      new PrimitiveSerializer.SerializerDelegate<object>(PrimitiveSerializer.SerializeInt)
    },
    {
      typeof (float),
      new PrimitiveSerializer.SerializerDelegate<object>(PrimitiveSerializer.SerializeFloat)
    },
    {
      typeof (double),
      new PrimitiveSerializer.SerializerDelegate<object>(PrimitiveSerializer.SerializeDouble)
    },
    {
      typeof (string),
      new PrimitiveSerializer.SerializerDelegate<object>(PrimitiveSerializer.SerializeString)
    },
    {
      typeof (byte[]),
      new PrimitiveSerializer.SerializerDelegate<object>(PrimitiveSerializer.SerializeByteString)
    },
    {
      typeof (Dictionary<string, object>),
      new PrimitiveSerializer.SerializerDelegate<object>(PrimitiveSerializer.SerializeDictionary)
    },
    {
      typeof (List<object>),
      new PrimitiveSerializer.SerializerDelegate<object>(PrimitiveSerializer.SerializeList)
    },
    {
      typeof (ImageSource2),
      new PrimitiveSerializer.SerializerDelegate<object>(PrimitiveSerializer.SerializeNameObject)
    }
  };

  /// <summary>
  /// When the detected encoding is one of the two chosen by a byte-order prefix, those two prefix
  /// bytes are dropped before decoding; for example, a 6-byte array starting FE FF decodes only its
  /// last 4 bytes.
  /// </summary>
  public static string DecodeText(byte[] src)
  {
    Encoding encoding = PrimitiveSerializer.DetectEncoding(src);
    if (encoding.Equals((object) EncodingHelper.GetEncodingByName(StringTable.GetString(1522740643))) || encoding.Equals((object) EncodingHelper.GetEncodingByName(StringTable.GetString(1522677882))))
    {
      byte[] numArray = new byte[src.Length - 2];
      Array.Copy((Array) src, 2, (Array) numArray, 0, numArray.Length);
      return encoding.GetString(numArray, 0, numArray.Length);
    }
    return encoding.GetString(src, 0, src.Length);
  }

  public static byte[] SerializeBool(object value, int level)
  {
    // Convert.ToString gives "True" or "False", which is lowered to "true" or "false".
    return PrimitiveSerializer.ToAsciiBytes(Convert.ToString((bool) value).ToLower());
  }

  public static byte[] SerializeNameObject(object value, int level)
  {
    string str = StringTable.GetString(1522870010) + ((ImageSource2) value).aryu();
    return EncodingHelper.GetEncodingByName(StringTable.GetString(1522884412)).GetBytes(str);
  }

  public static byte[] SerializeInt(object value, int level)
  {
    return PrimitiveSerializer.ToAsciiBytes(Convert.ToString((int) value));
  }

  public static byte[] SerializeFloat(object value, int level)
  {
    // The float is widened to double so it shares the double formatting path.
    return PrimitiveSerializer.ToAsciiBytes(PrimitiveSerializer.DoubleToString((double) (float) value));
  }

  public static byte[] SerializeDouble(object value, int level)
  {
    return PrimitiveSerializer.ToAsciiBytes(PrimitiveSerializer.DoubleToString((double) value));
  }

  /// <summary>
  /// A null value throws NullReferenceException at GetType, and an unregistered type throws
  /// PsdImageException with the type name appended to the message.
  /// </summary>
  public static byte[] SerializeValue(object value, int level)
  {
    if (PrimitiveSerializer._converters.ContainsKey(value.GetType()))
      return PrimitiveSerializer._converters[value.GetType()](value, level);
    throw new PsdImageException(StringTable.GetString(1522751613) + value.GetType()?.ToString());
  }

  /// <summary>
  /// The top-level call uses level 0; the bytes are decoded to a string so that text replacements
  /// can run, and then re-encoded with the same encoding.
  /// </summary>
  public static byte[] SerializeToBytes(object desc)
  {
    byte[] numArray = PrimitiveSerializer.SerializeValue(desc, 0);
    string str = EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902)).GetString(numArray, 0, numArray.Length);
    string s = PrimitiveSerializer.CleanEmptySequences(str);
    return EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902)).GetBytes(s);
  }

  /// <summary>
  /// Writes an opening line at the current level, then for each entry a key line indented one level
  /// deeper, a type marker, the value serialized at level + 1, and a separator, then a closing line
  /// at the current level.
  /// </summary>
  public static byte[] SerializeDictionary(object value, int level)
  {
    List<byte> byteList = new List<byte>();
    byte[] macOsRomanBytes1 = PrimitiveSerializer.ToAsciiBytes(PrimitiveSerializer.GetIndent(StringTable.GetString(1522730566), level));
    byte[] macOsRomanBytes2 = PrimitiveSerializer.ToAsciiBytes(PrimitiveSerializer.GetIndent(StringTable.GetString(1522931367), 0));
    byteList.AddRange((IEnumerable<byte>) macOsRomanBytes1);
    string empty;
    byte[] src;
    byte[] numArray;
    foreach (KeyValuePair<string, object> keyValuePair in (Dictionary<string, object>) value)
    {
      // GetType yields one marker for a nested Dictionary<string, object> and another for any
      // other value.
      empty = PrimitiveSerializer.GetType(keyValuePair.Value);
      src = PrimitiveSerializer.ToAsciiBytes(PrimitiveSerializer.GetIndent(StringTable.GetString(1522870010) + keyValuePair.Key, level + 1));
      byteList.AddRange((IEnumerable<byte>) src);
      byteList.AddRange((IEnumerable<byte>) PrimitiveSerializer.ToAsciiBytes(empty));
      numArray = PrimitiveSerializer.SerializeValue(keyValuePair.Value, level + 1);
      byteList.AddRange((IEnumerable<byte>) numArray);
      byteList.AddRange((IEnumerable<byte>) macOsRomanBytes2);
    }
    byte[] macOsRomanBytes3 = PrimitiveSerializer.ToAsciiBytes(PrimitiveSerializer.GetIndent(StringTable.GetString(1522691296), level));
    byteList.AddRange((IEnumerable<byte>) macOsRomanBytes3);
    return byteList.ToArray();
  }

  /// <summary>
  /// Arrays shorter than two bytes, or those without either prefix, fall through to the default
  /// encoding.
  /// </summary>
  public static Encoding DetectEncoding(byte[] src)
  {
    if (src.Length >= 2)
    {
      if ((int) src[0] == 254 && (int) src[1] == (int) byte.MaxValue)
        return EncodingHelper.GetEncodingByName(StringTable.GetString(1522740643));
      if ((int) src[0] == (int) byte.MaxValue && (int) src[1] == 254)
        return EncodingHelper.GetEncodingByName(StringTable.GetString(1522677882));
    }
    return EncodingHelper.GetEncodingByName(StringTable.GetString(1522884412));
  }

  /// <summary>
  /// Elements are serialized at the same level as the list itself rather than one deeper, and the
  /// marker taken from the first element follows every element.
  /// </summary>
  public static byte[] SerializeList(object value, int level)
  {
    List<byte> byteList = new List<byte>();
    byte[] macOsRomanBytes1 = PrimitiveSerializer.ToAsciiBytes(StringTable.GetString(1522945202));
    byte[] macOsRomanBytes2 = PrimitiveSerializer.ToAsciiBytes(PrimitiveSerializer.GetType((List<object>) value));
    byteList.AddRange((IEnumerable<byte>) macOsRomanBytes1);
    byteList.AddRange((IEnumerable<byte>) macOsRomanBytes2);
    foreach (object obj in (List<object>) value)
    {
      byte[] macOsRomanBytes3 = PrimitiveSerializer.SerializeValue(obj, level);
      byteList.AddRange((IEnumerable<byte>) macOsRomanBytes3);
      byteList.AddRange((IEnumerable<byte>) macOsRomanBytes2);
    }
    // The closing text is indented to the current level only when the marker begins with a line
    // feed (byte 10); otherwise it is appended without tabs.
    byte[] macOsRomanBytes4 = macOsRomanBytes2[0] == (byte) 10 ? PrimitiveSerializer.ToAsciiBytes(PrimitiveSerializer.GetIndent(StringTable.GetString(1522929931), level)) : PrimitiveSerializer.ToAsciiBytes(StringTable.GetString(1522929931));
    byteList.AddRange((IEnumerable<byte>) macOsRomanBytes4);
    return byteList.ToArray();
  }

  /// <summary>
  /// Scans backwards so that each inserted byte shifts only positions already visited, then wraps
  /// the result in bytes 40 and 41; for example, a ( b becomes ( a \ ( b ).
  /// </summary>
  public static byte[] SerializeByteString(object value, int level)
  {
    List<byte> list = new List<byte>((byte[]) value);
    // Each 40 or 41 byte receives a preceding backslash (92).
    for (int index = list.ToArray().Length - 1; index >= 0; --index)
    {
      if ((int) list[index] == 40 || (int) list[index] == 41)
      {
        // A bracket already preceded by a backslash is left alone.
        if (index == 0 || (int) list[index - 1] != 92)
          list.Insert(index, (byte) 92);
      }
    }
    list.Insert(0, (byte) 40);
    list.Insert(list.Count, (byte) 41);
    return list.ToArray();
  }

  /// <summary>
  /// Copies the encoded bytes, including any encoding preamble, between a leading 40 byte and a
  /// trailing 41 byte without adding backslashes.
  /// </summary>
  public static byte[] SerializeString(object value, int level)
  {
    byte[] src = PrimitiveSerializer.EncodeText((string) value, (Encoding) null);
    byte[] dst = new byte[src.Length + 2];
    Array.Copy((Array) src, 0, (Array) dst, 1, src.Length);
    dst[0] = (byte) 40;
    dst[dst.Length - 1] = (byte) 41;
    return dst;
  }

  /// <summary>
  /// Emits a name line at level + 1 and places the already serialized element between two copies of
  /// the separator.
  /// </summary>
  public static byte[] SerializeEntry(string name, byte[] elem, int level)
  {
    List<byte> byteList = new List<byte>();
    byte[] macOsRomanBytes1 = PrimitiveSerializer.ToAsciiBytes(PrimitiveSerializer.GetIndent(StringTable.GetString(1522931367), 0));
    byte[] macOsRomanBytes2 = PrimitiveSerializer.ToAsciiBytes(PrimitiveSerializer.GetIndent(StringTable.GetString(1522870010) + name, level + 1));
    byteList.AddRange((IEnumerable<byte>) macOsRomanBytes2);
    byteList.AddRange((IEnumerable<byte>) macOsRomanBytes1);
    byte[] collection = elem;
    byteList.AddRange((IEnumerable<byte>) collection);
    byteList.AddRange((IEnumerable<byte>) macOsRomanBytes1);
    return byteList.ToArray();
  }

  public static byte[] EncodeText(string text, Encoding enc)
  {
    // A null encoding falls back to the same named encoding that DetectEncoding returns for the FE
    // FF prefix.
    if (enc == null)
      enc = EncodingHelper.GetEncodingByName(StringTable.GetString(1522740643));
    // The encoding's preamble is placed ahead of the text bytes, so the output of SerializeString
    // can start with those prefix bytes.
    return PrimitiveSerializer.AddPreamble(enc.GetBytes(text), enc);
  }

  internal static byte[] ToAsciiBytes(string value)
  {
    // Encodes with one named encoding, then Encoding.Convert re-encodes those bytes into a second
    // named encoding.
    byte[] bytes = EncodingHelper.GetEncodingByName(StringTable.GetString(1522677882)).GetBytes(value);
    return Encoding.Convert(EncodingHelper.GetEncodingByName(StringTable.GetString(1522677882)), EncodingHelper.GetEncodingByName(StringTable.GetString(1522884412)), bytes);
  }

  /// <summary>
  /// Clears and refills the caller's list in place and returns that same instance, boxing each
  /// element.
  /// </summary>
  internal static List<object> CopyToObjectList<T>(List<object> cols, List<T> doubles)
  {
    cols.Clear();
    foreach (T @double in doubles)
      cols.Add((object) @double);
    return cols;
  }

  internal static List<T> ToTypedList<T>(List<object> cols)
  {
    bool flag = typeof (T) == PrimitiveSerializer.DOUBLE_TYPE;
    List<T> objList1 = new List<T>();
    foreach (object col in cols)
    {
      if (flag)
      {
        object objA = (object) PrimitiveSerializer.ToDouble(col);
        objList1.Add((T) objA);
      }
      else
        objList1.Add((T) col);
    }
    return objList1;
  }

  internal static double ToDouble(object num)
  {
    // Only a boxed int or double passes; any other boxed type, such as float, throws
    // InvalidCastException when unboxed.
    return num is int ? (double) (int) num : (double) num;
  }

  private static string CleanEmptySequences(string ret)
  {
    // Repeats the replacement until the text stops changing, so occurrences formed by an earlier
    // replacement are also collapsed; the second replacement below runs only once.
    while (true)
    {
      string str = ret.Replace(StringTable.GetString(1522677922), StringTable.GetString(1522931331));
      if (!(str != ret))
        break;
      ret = str;
    }
    ret = ret.Replace(StringTable.GetString(1522751569), StringTable.GetString(1522931482));
    return ret;
  }

  private static string DoubleToString(double num)
  {
    // Any comma in the formatted text is turned into a dot.
    return num.ToString(StringTable.GetString(1522751576), (IFormatProvider) CultureInfo.InvariantCulture).Replace(',', '.');
  }

  private static string GetType(List<object> col)
  {
    // An empty list gets the non-dictionary marker; otherwise the first element alone decides the
    // marker for the whole list.
    return col.Count <= 0 ? StringTable.GetString(1522931482) : PrimitiveSerializer.GetType(col[0]);
  }

  private static string GetType(object obj)
  {
    return obj.GetType() == typeof (Dictionary<string, object>) ? StringTable.GetString(1522931367) : StringTable.GetString(1522931482);
  }

  private static byte[] AddPreamble(byte[] text, Encoding enc)
  {
    // An encoding with an empty preamble yields a plain copy of the text bytes.
    byte[] preamble = enc.GetPreamble();
    byte[] dst = new byte[text.Length + preamble.Length];
    Array.Copy((Array) preamble, 0, (Array) dst, 0, preamble.Length);
    Array.Copy((Array) text, 0, (Array) dst, preamble.Length, text.Length);
    return dst;
  }

  private static string GetIndent(string text, int level)
  {
    StringBuilder stringBuilder = new StringBuilder();
    // Adds one tab per level, so level 2 and "x" give two tabs followed by x; a level of zero or
    // less adds none.
    for (int index = 0; index < level; ++index)
      stringBuilder.Append('\t');
    stringBuilder.Append(text);
    return stringBuilder.ToString();
  }

  /// <summary>
  /// Drops a backslash (92) when it precedes another backslash or a 40 byte; for example, 92 40 65
  /// becomes 40 65, and 92 92 becomes 92. The final byte is always appended after the loop, so an
  /// empty array throws IndexOutOfRangeException.
  /// </summary>
  public static byte[] UnescapeBytes(byte[] input)
  {
    List<byte> byteList = new List<byte>();
    for (int index = 0; index < input.Length - 1; ++index)
    {
      if ((int) input[index] == 92 && ((int) input[index + 1] == 92 || (int) input[index + 1] == 40))
      {
        ++index;
        // An escaped byte in the last position ends the loop here and is added by the final append
        // instead.
        if (index + 1 == input.Length)
          break;
      }
      byteList.Add(input[index]);
    }
    byteList.Add(input[input.Length - 1]);
    return byteList.ToArray();
  }

  /// <summary>
  /// Puts a backslash before each 92 or 40 byte except the last byte, which is copied unchanged;
  /// for example, 40 65 becomes 92 40 65.
  /// </summary>
  public static byte[] EscapeBytes(byte[] input)
  {
    List<byte> byteList = new List<byte>();
    for (int index = 0; index < input.Length - 1; ++index)
    {
      if ((int) input[index] == 92 || (int) input[index] == 40)
        byteList.Add((byte) 92);
      byteList.Add(input[index]);
    }
    byteList.Add(input[input.Length - 1]);
    return byteList.ToArray();
  }

  /// <summary>
  /// The int parameter is the nesting level that the converters use for indentation.
  /// </summary>
  private delegate byte[] SerializerDelegate<T0>(T0 p0, int p1);
}
