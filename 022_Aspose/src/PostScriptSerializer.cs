/// <summary>
/// Turns values into text bytes and back. SerializeValue dispatches through SerializeAny, which
/// picks a serializer by the value's exact runtime type from a fixed table. The dictionary and list
/// serializers call SerializeAny again for each element and pass an indent level that adds leading
/// tabs. SerializeValue then decodes the result, runs it through NormalizeText and re-encodes it.
/// DecodeText goes the other way, picking an encoding from the first two bytes, and the list and
/// double helpers convert between typed lists and the object lists the serializer accepts.
/// </summary>
internal sealed class PostScriptSerializer {
    
    internal static readonly System.Type DoubleType = typeof(double);
    
    internal static readonly System.Type NullableDoubleType = typeof(System.Nullable<double>);
    
    /// <summary>
    /// Keys are matched exactly, so subtypes or other generic instantiations such as
    /// List&lt;string&gt; have no entry and make SerializeAny throw.
    /// </summary>
    private static System.Collections.Generic.Dictionary<System.Type, PostScriptSerializer.SerializerDelegate<object>> serializers = new System.Collections.Generic.Dictionary<System.Type, PostScriptSerializer.SerializerDelegate<object>>() {
        { typeof(bool), new PostScriptSerializer.SerializerDelegate<object>(SerializeBoolean) },
        { typeof(int), new PostScriptSerializer.SerializerDelegate<object>(SerializeInt) },
        { typeof(float), new PostScriptSerializer.SerializerDelegate<object>(SerializeFloat) },
        { typeof(double), new PostScriptSerializer.SerializerDelegate<object>(SerializeDouble) },
        { typeof(string), new PostScriptSerializer.SerializerDelegate<object>(SerializeString) },
        { typeof(byte[]), new PostScriptSerializer.SerializerDelegate<object>(SerializeByteString) },
        { typeof(System.Collections.Generic.Dictionary<string, object>), new PostScriptSerializer.SerializerDelegate<object>(SerializeDictionary) },
        { typeof(System.Collections.Generic.List<object>), new PostScriptSerializer.SerializerDelegate<object>(SerializeArray) },
        { typeof(NameWrapper), new PostScriptSerializer.SerializerDelegate<object>(SerializeName) }
    };
    
    public PostScriptSerializer() {
    }

    public static string DecodeText(byte[] data) {
        // When one of the two leading byte-order pairs was found, those two bytes are removed
        // before decoding so they do not appear in the text.
        System.Text.Encoding encodingByUtfBom = DetectEncoding(data);
        if (encodingByUtfBom.Equals(EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109646147))) || encodingByUtfBom.Equals(EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109639722)))) {
            byte[] array = new byte[data.Length - 2];
            System.Array.Copy(data, 2, array, 0, array.Length);
            return encodingByUtfBom.GetString(array, 0, array.Length);
        }
        return encodingByUtfBom.GetString(data, 0, data.Length);
    }
    
    public static byte[] SerializeBoolean(object value, int indent) {
        // Convert.ToString gives True or False, which is lowered to true or false.
        return EncodeLatin1(System.Convert.ToString((bool)value).ToLower());
    }

    public static byte[] SerializeName(object value, int indent) {
        string text = StringTable.DecodeString(2109493067) + ((NameWrapper)value).GetName();
        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461)).GetBytes(text);
    }
    
    public static byte[] SerializeInt(object value, int indent) {
        return EncodeLatin1(System.Convert.ToString((int)value));
    }
    
    public static byte[] SerializeFloat(object value, int indent) {
        // The float is widened to double before formatting, so it goes through the same format as
        // doubles.
        string str = FormatDouble((double)(float)value);
        return EncodeLatin1(str);
    }
    
    public static byte[] SerializeDouble(object value, int indent) {
        string str = FormatDouble((double)value);
        return EncodeLatin1(str);
    }
    
    public static byte[] SerializeAny(object value, int indent) {
        // A value whose exact type is not in the table throws PsdImageException naming that type;
        // a null value throws on GetType.
        if (PostScriptSerializer.serializers.ContainsKey(value.GetType())) {
            PostScriptSerializer.SerializerDelegate<object> serializer = PostScriptSerializer.serializers[value.GetType()];
            return serializer.Invoke(value, indent);
        }
        throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(string.Concat((object)StringTable.DecodeString(2109639767), (object)value.GetType()));
    }
    
    public static byte[] SerializeValue(object value) {
        // Top-level values start at indent level zero. The bytes are decoded and re-encoded with
        // the same encoding so that NormalizeText can work on text.
        byte[] array = SerializeAny(value, 0);
        string text = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109618050)).GetString(array, 0, array.Length);
        text = NormalizeText(text);
        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109618050)).GetBytes(text);
    }

    public static byte[] SerializeDictionary(object value, int indent) {
        System.Collections.Generic.List<byte> list = new System.Collections.Generic.List<byte>();
        byte[] openBytes = EncodeLatin1(Indent(StringTable.DecodeString(2109654158), indent));
        byte[] separatorBytes = EncodeLatin1(Indent(StringTable.DecodeString(2109502531), 0));
        list.AddRange(openBytes);
        foreach (System.Collections.Generic.KeyValuePair<string, object> keyValuePair in (System.Collections.Generic.Dictionary<string, object>)value) {
            // The text written between key and value depends on the value: dictionaries get one
            // separator string, and all other values get another.
            string text = GetSeparatorFor(keyValuePair.Value);
            byte[] keyBytes = EncodeLatin1(Indent(StringTable.DecodeString(2109493067) + keyValuePair.Key, indent + 1));
            list.AddRange(keyBytes);
            list.AddRange(EncodeLatin1(text));
            // Nested values are serialized one level deeper than this dictionary, and entries
            // appear in the dictionary's enumeration order.
            byte[] collection = SerializeAny(keyValuePair.Value, indent + 1);
            list.AddRange(collection);
            list.AddRange(separatorBytes);
        }
        byte[] closeBytes = EncodeLatin1(Indent(StringTable.DecodeString(2109652243), indent));
        list.AddRange(closeBytes);
        return list.ToArray();
    }
    
    public static System.Text.Encoding DetectEncoding(byte[] data) {
        // Inputs shorter than two bytes, or starting with any other pair, fall back to the third
        // encoding.
        if (data.Length >= 2) {
            if (data[0] == 254 && data[1] == 255) {
                return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109646147));
            }
            if (data[0] == 255 && data[1] == 254) {
                return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109639722));
            }
        }
        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461));
    }
    
    public static byte[] SerializeArray(object value, int indent) {
        System.Collections.Generic.List<byte> list = new System.Collections.Generic.List<byte>();
        byte[] openBytes = EncodeLatin1(StringTable.DecodeString(2109493034));
        // One separator, chosen from the first item's type, is written after the opening text and
        // after every item. An empty list uses the non-dictionary separator.
        byte[] separator = EncodeLatin1(GetSeparator((System.Collections.Generic.List<object>)value));
        list.AddRange(openBytes);
        list.AddRange(separator);
        System.Collections.Generic.List<object> items = (System.Collections.Generic.List<object>)value;
        foreach (object item in items) {
            // Items are serialized at the list's own indent level, not one deeper as dictionary
            // entries are.
            byte[] itemBytes = SerializeAny(item, indent);
            list.AddRange(itemBytes);
            list.AddRange(separator);
        }
        byte[] collection;
        // The closing text is indented to this level only when the separator begins with byte 10.
        if (separator[0] == 10) {
            collection = EncodeLatin1(Indent(StringTable.DecodeString(2109493074), indent));
        } else {
            collection = EncodeLatin1(StringTable.DecodeString(2109493074));
        }
        list.AddRange(collection);
        return list.ToArray();
    }
    
    public static byte[] SerializeByteString(object value, int indent) {
        byte[] bytes = (byte[])value;
        // The escaped bytes are wrapped between byte 40 at the front and byte 41 at the end, so
        // {65} becomes {40, 65, 41}.
        System.Collections.Generic.List<byte> list = new System.Collections.Generic.List<byte>(EscapeBytes(bytes));
        list.Insert(0, 40);
        list.Insert(list.Count, 41);
        return list.ToArray();
    }
    
    public static byte[] SerializeString(object value, int indent) {
        // Passing null selects the default encoding. Its preamble is part of the bytes placed
        // between byte 40 and byte 41, and no escaping is applied.
        byte[] text = EncodeString((string)value, null);
        byte[] array = new byte[text.Length + 2];
        System.Array.Copy(text, 0, array, 1, text.Length);
        array[0] = 40;
        array[array.Length - 1] = 41;
        return array;
    }
    
    /// <summary>
    /// Builds one dictionary-style entry from value bytes the caller has already serialized. Unlike
    /// SerializeDictionary, it writes the same separator after the key and after the value.
    /// </summary>
    public static byte[] SerializeEntry(string key, byte[] valueBytes, int indent) {
        System.Collections.Generic.List<byte> list = new System.Collections.Generic.List<byte>();
        byte[] separator = EncodeLatin1(Indent(StringTable.DecodeString(2109502531), 0));
        byte[] bytes = EncodeLatin1(Indent(StringTable.DecodeString(2109493067) + key, indent + 1));
        list.AddRange(bytes);
        list.AddRange(separator);
        byte[] collection = valueBytes;
        list.AddRange(collection);
        list.AddRange(separator);
        return list.ToArray();
    }
    
    public static byte[] EncodeString(string text, System.Text.Encoding encoding) {
        if (encoding == null) {
            encoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109646147));
        }
        byte[] bytes = encoding.GetBytes(text);
        return PrependPreamble(bytes, encoding);
    }

    /// <summary>
    /// Text is encoded with one encoding and the bytes are converted to another, so characters the
    /// target cannot represent are replaced by the target's fallback.
    /// </summary>
    internal static byte[] EncodeLatin1(string text) {
        byte[] bytes = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109639722)).GetBytes(text);
        byte[] result = System.Text.Encoding.Convert(EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109639722)), EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461)), bytes);
        return result;
    }
    
    /// <summary>
    /// Clears and refills the target list itself, boxing each item, and returns that same list.
    /// </summary>
    internal static System.Collections.Generic.List<object> CopyToObjectList<T>(System.Collections.Generic.List<object> target, System.Collections.Generic.List<T> source) {
        target.Clear();
        foreach (T item in source) {
            target.Add(item);
        }
        return target;
    }
    
    internal static System.Collections.Generic.List<T> ConvertList<T>(System.Collections.Generic.List<object> items) {
        System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
        bool isDouble = typeof(T) == PostScriptSerializer.DoubleType;
        foreach (object item in items) {
            if (isDouble) {
                double value = ToDouble(item);
                list.Add((T)((object)value));
            }
            else {
                list.Add((T)item);
            }
        }
        return list;
    }
    
    internal static double ToDouble(object value) {
        // A boxed int is widened; any other value is unboxed as double, which throws
        // InvalidCastException for a boxed float or long.
        if (value is int) {
            return (int)value;
        }
        return (double)value;
    }
    
    private static string NormalizeText(string text) {
        string value;
        // The replacement repeats until the text stops changing, so occurrences created by an
        // earlier pass are replaced too; one further replacement follows.
        while (!(value = text.Replace(StringTable.DecodeString(2109639795), StringTable.DecodeString(2109639800))).Equals(text)) {
            text = value;
        }
        return text.Replace(StringTable.DecodeString(2109639776), StringTable.DecodeString(2109491798));
    }
    
    private static string FormatDouble(double value) {
        string formatted = value.ToString(StringTable.DecodeString(2109639785), System.Globalization.CultureInfo.InvariantCulture);
        // Any comma left in the invariant-culture result is turned into a period.
        return formatted.Replace(',', '.');
    }
    
    private static string GetSeparator(System.Collections.Generic.List<object> items) {
        if (items.Count <= 0) {
            return StringTable.DecodeString(2109491798);
        }
        return GetSeparatorFor(items[0]);
    }

    private static string GetSeparatorFor(object value) {
        if (value.GetType() == typeof(System.Collections.Generic.Dictionary<string, object>)) {
            return StringTable.DecodeString(2109502531);
        }
        return StringTable.DecodeString(2109491798);
    }
    
    private static byte[] PrependPreamble(byte[] data, System.Text.Encoding encoding) {
        byte[] preamble = encoding.GetPreamble();
        byte[] array = new byte[data.Length + preamble.Length];
        System.Array.Copy(preamble, 0, array, 0, preamble.Length);
        System.Array.Copy(data, 0, array, preamble.Length, data.Length);
        return array;
    }
    
    /// <summary>
    /// Prepends one tab per level: Indent("x", 2) gives two tabs then x, and a level of zero or
    /// less adds no tabs.
    /// </summary>
    private static string Indent(string text, int level) {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < level; i++) {
            stringBuilder.Append('\t');
        }
        stringBuilder.Append(text);
        return stringBuilder.ToString();
    }
    
    public static byte[] EscapeBytes(byte[] data) {
        System.Collections.Generic.List<byte> list = new System.Collections.Generic.List<byte>();
        for (int i = 0; i < data.Length; i++) {
            // Bytes 92, 40 and 41 each get a 92 byte in front, so {40, 65} becomes {92, 40, 65}.
            if (data[i] == 92 || data[i] == 40 || data[i] == 41) {
                list.Add(92);
            }
            list.Add(data[i]);
        }
        return list.ToArray();
    }
    
    private delegate byte[] SerializerDelegate<T0>(T0 value, int indent);
}
