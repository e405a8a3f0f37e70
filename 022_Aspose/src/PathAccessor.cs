/*
 * Navigates and edits trees built from Dictionary<string, object>, List<object>, scalars,
 * NameWrapper and byte[] values, and parses such trees from tokens. The static helpers peel one
 * key or index segment off the front of a path with KeyPattern or IndexPattern, step into that
 * child and recurse on the rest. ResolvePath, HasPath and SetValue share this walk, and the typed
 * getters only cast what ResolvePath returns. On the instance side, ReadObject, ReadList and
 * ReadDictionary call one another to build nested values from tokens read from the stored
 * ByteStreamReader.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed class PathAccessor
{
    /// <summary>
    /// Only the instance parsing methods read from this; the static helpers never use it.
    /// </summary>
    private ByteStreamReader reader;

    public PathAccessor(ByteStreamReader stream)
    {
        reader = stream;
    }

    /// <summary>
    /// The key pattern is always tried before the index pattern. A named group holds the segment
    /// text, and the whole match length is cut from the front of the path before recursing.
    /// </summary>
    private static readonly Regex IndexPattern = new Regex(StringTable.DecodeString(2109646520), RegexOptions.Compiled | RegexOptions.CultureInvariant);
    private static readonly Regex KeyPattern = new Regex(StringTable.DecodeString(2109646545), RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// The typed getters add only a cast to ResolvePath, so a node of another type throws
    /// InvalidCastException.
    /// </summary>
    public static Dictionary<string, object> GetDictionary(object json, string ptr)
    {
        return (Dictionary<string, object>) ResolvePath(json, ptr);
    }

    public static List<object> GetList(object json, string ptr)
    {
        return (List<object>) ResolvePath(json, ptr);
    }

    /// <summary>
    /// Unlike ResolvePath, an empty path gives false here. Lookups use TryGetValue and an
    /// index-below-Count test instead of indexers, and the walk returns true as soon as a segment
    /// leaves nothing of the path behind.
    /// </summary>
    public static bool HasPath(object json, string ptr)
    {
        if (string.IsNullOrEmpty(ptr))
        {
            return false;
        }

        Match match = null;
        match = KeyPattern.Match(ptr);
        if (match != null && match.Success)
        {
            string name = match.Groups[StringTable.DecodeString(2109646582)].Value;
            if (((Dictionary<string, object>) json).TryGetValue(name, out var newJson))
            {
                string sn = ptr.Substring(match.Length);
                if (string.IsNullOrEmpty(sn))
                {
                    return true;
                }

                return HasPath(newJson, sn);
            }
        }

        match = IndexPattern.Match(ptr);
        if (match != null && match.Success)
        {
            int ri = int.Parse(match.Groups[StringTable.DecodeString(2109504703)].Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo);
            if (ri < ((List<object>) json).Count)
            {
                string sn = ptr.Substring(match.Length);
                if (string.IsNullOrEmpty(sn))
                {
                    return true;
                }

                return HasPath(((List<object>) json)[ri], sn);
            }
        }

        return false;
    }

    public static byte[] GetBytes(object json, string ptr)
    {
        return (byte[]) ResolvePath(json, ptr);
    }

    public static string GetString2(object json, string ptr)
    {
        return (string) ResolvePath(json, ptr);
    }

    /// <summary>
    /// Reads the space number and component list from one of two key pairs, and the first pair
    /// wins. The space is unboxed with (int), so it must be stored as a boxed int. If neither list
    /// key exists, the space stays -1 and the list stays null, and ColorFromValues throws on the
    /// null list.
    /// </summary>
    public static Color GetColor(object json, string ptr)
    {
        Dictionary<string, object> dictionary = GetDictionary(json, ptr);
        int num = -1;
        List<object> list2 = null;
        if (dictionary.ContainsKey(StringTable.DecodeString(2109654713)))
        {
            num = (int) dictionary[StringTable.DecodeString(2109501882)];
            list2 = (dictionary[StringTable.DecodeString(2109654713)]) as List<object>;
        }
        else if (dictionary.ContainsKey(StringTable.DecodeString(2109497394)))
        {
            num = (int) dictionary[StringTable.DecodeString(2109500516)];
            list2 = (dictionary[StringTable.DecodeString(2109497394)]) as List<object>;
        }

        return ColorFromValues(num, list2);
    }

    /// <summary>
    /// Every element is first replaced in place by its double value, so the caller's list is
    /// changed. Components are scaled by 255 and rounded with Math.Round's default round-to-even
    /// rule. Too few components throw ArgumentOutOfRangeException, extra ones are ignored, and any
    /// space other than 0 to 3 throws PsdImageException.
    /// </summary>
    public static Color ColorFromValues(int space, List<object> list)
    {
        int i;
        for (i = 0; i < list.Count; i++)
        {
            list[i] = PostScriptSerializer.ToDouble(list[i]);
        }

        // Space 0 reads two components: the first is alpha; the second is used for red, green
        // and blue.
        if (space == 0)
        {
            // Example: [1, 0.5] gives alpha 255 and gray 128, since 127.5 rounds to the even 128.
            int b = (int) Math.Round((double) list[0] * 255d);
            int h = (int) Math.Round((double) list[1] * 255d);
            return Color.FromArgb(b, h, h, h);
        }

        // Space 1 takes four components, makes each one non-negative and passes them to FromArgb
        // in order. The first therefore lands in the alpha slot and the rest in red, green and
        // blue, unconverted. Example: -0.2 scales to -51 and becomes 51.
        if (space == 1)
        {
            int c = (int) Math.Round((double) list[0] * 255d);
            c *= c < 0 ? -1 : 1;
            int m = (int) Math.Round((double) list[1] * 255d);
            m *= m < 0 ? -1 : 1;
            int y = (int) Math.Round((double) list[2] * 255d);
            y *= y < 0 ? -1 : 1;
            int k = (int) Math.Round((double) list[3] * 255d);
            k *= k < 0 ? -1 : 1;
            return Color.FromArgb(c, m, y, k);
        }

        // Space 2 reads alpha and then four CMYK components. The components are cast to byte after
        // scaling and converted through ColorConverter2.CmykToRgb, while alpha stays an int.
        if (space == 2)
        {
            int alpha = (int) Math.Round((double) list[0] * 255d);
            byte c = (byte) Math.Round((double) list[1] * 255d);
            byte m = (byte) Math.Round((double) list[2] * 255d);
            byte y = (byte) Math.Round((double) list[3] * 255d);
            byte k = (byte) Math.Round((double) list[4] * 255d);
            ColorConverter2.CmykToRgb(c, m, y, k, out byte r, out byte g, out byte b);
            return Color.FromArgb(alpha, r, g, b);
        }

        // Space 3 is alpha followed by L, a and b taken without scaling, converted through PELVILIA
        // with the D65 white point.
        if (space == 3)
        {
            int alpha = (int) Math.Round((double) list[0] * 255d);
            double l = (double) list[1];
            double a = (double) list[2];
            double b = (double) list[3];
            ColorConverter2.LabToPelvilia(l, a, b, out double s, out double sb, out double e, ColorProfile2.D65);
            ColorConverter2.PelviliaToRgb(s, sb, e, out byte r, out byte g, out byte b1, ColorProfile2.D65);
            return Color.FromArgb(alpha, r, g, b1);
        }

        throw new PsdImageException(StringTable.DecodeString(2109646588));
    }

    /// <summary>
    /// An empty path returns the current node and ends the recursion. Each step uses the dictionary
    /// or list indexer, so a missing key throws KeyNotFoundException, a bad index throws
    /// ArgumentOutOfRangeException and a node of the wrong kind throws InvalidCastException.
    /// </summary>
    public static object ResolvePath(object json, string ptr)
    {
        if (string.IsNullOrEmpty(ptr))
        {
            return json;
        }

        Match match = null;
        match = KeyPattern.Match(ptr);
        if (match != null && match.Success)
        {
            string name = match.Groups[StringTable.DecodeString(2109646582)].Value;
            return ResolvePath(((Dictionary<string, object>) json)[name], ptr.Substring(match.Length));
        }

        match = IndexPattern.Match(ptr);
        if (match != null && match.Success)
        {
            int ri = int.Parse(match.Groups[StringTable.DecodeString(2109504703)].Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo);
            return ResolvePath(((List<object>) json)[ri], ptr.Substring(match.Length));
        }

        // When the rest of the path equals this fixed terminal segment, the node must be a byte
        // array, and it is returned as decoded text. Any other unmatched path throws with the path
        // appended to the message.
        if (ptr.Equals(StringTable.DecodeString(2109646424)))
        {
            byte[] data = (byte[]) json;
            return DecodeText(data);
        }

        throw new System.Exception(StringTable.DecodeString(2109646400) + ptr);
    }

    public static T GetValue<T>(object json, string ptr)
    {
        return (T) ResolvePath(json, ptr);
    }

    /// <summary>
    /// Walks like ResolvePath but assigns at the last segment, where the rest is empty or equals
    /// the text terminal segment, adding or replacing a dictionary entry or replacing a list
    /// element. With insert true, a missing key on the way is filled with a new empty dictionary.
    /// Example: two key segments on an empty root create the first key's dictionary and then store
    /// val under the second key.
    /// </summary>
    public static void SetValue(object json, string ptr, object val, bool insert)
    {
        Match match = KeyPattern.Match(ptr);
        if (match != null && match.Success)
        {
            string key = match.Groups[StringTable.DecodeString(2109646582)].Value;
            string sn = ptr.Substring(match.Length);
            Dictionary<string, object> tmpDict = (Dictionary<string, object>) json;
            if (string.IsNullOrEmpty(sn) || sn.Equals(StringTable.DecodeString(2109646424)))
            {
                tmpDict[key] = val;
                return;
            }

            if (insert && !tmpDict.ContainsKey(key))
            {
                tmpDict[key] = new Dictionary<string, object>();
            }

            SetValue(tmpDict[key], sn, val, insert);
            return;
        }

        match = IndexPattern.Match(ptr);
        if (match != null && match.Success)
        {
            int ri = int.Parse(match.Groups[StringTable.DecodeString(2109504703)].Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo);
            string sn = ptr.Substring(match.Length);
            // The list element must already exist; lists are never grown.
            if (string.IsNullOrEmpty(sn) || sn.Equals(StringTable.DecodeString(2109646424)))
            {
                ((List<object>) json)[ri] = val;
                return;
            }

            // Below a list element insert is passed as false, so missing keys under it are not
            // created and throw KeyNotFoundException.
            SetValue(((List<object>) json)[ri], sn, val, false);
            return;
        }

        throw new System.Exception(StringTable.DecodeString(2109646400) + ptr);
    }

    /// <summary>
    /// Returns a deep copy of json with value laid over it, and neither argument is changed. A key
    /// whose value is a dictionary on both sides is merged recursively; in every other case, lists
    /// included, value's entry is cloned and replaces the old one. Example: {a:{x:1,y:2}} merged
    /// with {a:{y:3},b:4} gives {a:{x:1,y:3},b:4}.
    /// </summary>
    public static Dictionary<string, object> MergeDictionaries(object json, object value)
    {
        Dictionary<string, object> nDict = (Dictionary<string, object>) CloneValue(json);
        Dictionary<string, object> changetDict = (Dictionary<string, object>) value;
        foreach (KeyValuePair<string, object> kvp in changetDict)
        {
            if (kvp.Value is Dictionary<string, object> && nDict.ContainsKey(kvp.Key) && nDict[kvp.Key] is Dictionary<string, object>)
            {
                nDict[kvp.Key] = MergeDictionaries(nDict[kvp.Key], changetDict[kvp.Key]);
            }
            else
            {
                nDict[kvp.Key] = CloneValue(changetDict[kvp.Key]);
            }
        }

        return nDict;
    }

    /// <summary>
    /// Numbers, strings, booleans and NameWrapper values are returned as they are. A byte array is
    /// returned as the same array, so clones share it, while lists and dictionaries are rebuilt
    /// element by element. Null or any other type throws, with the value appended to the message.
    /// </summary>
    public static object CloneValue(object data)
    {
        if (data is double || data is string || data is int || data is bool || data is NameWrapper)
        {
            return data;
        }

        if (data is byte[])
        {
            return (byte[]) data;
        }

        if (data is List<object>)
        {
            List<object> list = (List<object>) data;
            List<object> nList = new List<object>(list.Count);
            foreach (object item in list)
            {
                nList.Add(CloneValue(item));
            }

            return nList;
        }

        if (data is Dictionary<string, object>)
        {
            Dictionary<string, object> dict = (Dictionary<string, object>) data;
            Dictionary<string, object> nDict = new Dictionary<string, object>(dict.Count);
            foreach (KeyValuePair<string, object> kvp in dict)
            {
                nDict.Add(kvp.Key, CloneValue(kvp.Value));
            }

            return nDict;
        }

        throw new System.Exception(StringTable.DecodeString(2109646437) + data);
    }

    public object ReadValue()
    {
        return ReadObject();
    }

    protected PostScriptToken ReadToken()
    {
        return PostScriptToken.Parse(reader);
    }

    protected PostScriptToken ReadNonWhitespaceToken()
    {
        PostScriptToken item = ReadToken();
        for (; item.Kind == PostScriptTokenKind.Whitespace; item = ReadToken())
        {
        }

        return item;
    }

    /// <summary>
    /// End tokens and map keys come back as the token itself, not as a value, so ReadList and
    /// ReadDictionary can see where a container ends or where a name appears. Any other token kind
    /// throws ImageFormatException5.
    /// </summary>
    protected object ReadObject()
    {
        PostScriptToken item = ReadNonWhitespaceToken();
        if (item.IsScalar)
        {
            return item.Value;
        }

        if (item.Kind == PostScriptTokenKind.StartList)
        {
            return ReadList();
        }

        if (item.Kind == PostScriptTokenKind.StartDict)
        {
            return ReadDictionary();
        }

        if (item.Kind == PostScriptTokenKind.EndList || item.Kind == PostScriptTokenKind.EndDict)
        {
            return item;
        }

        if (item.Kind == PostScriptTokenKind.MapKey)
        {
            return item;
        }

        throw new ImageFormatException5(StringTable.DecodeString(2109646208) + item);
    }

    /// <summary>
    /// Nested containers come back fully built from ReadObject, so the first bare token seen must
    /// be EndList. An EndDict or a map key inside a list throws.
    /// </summary>
    protected List<object> ReadList()
    {
        List<object> list = new List<object>();
        while (true)
        {
            object item = ReadObject();
            if (item is PostScriptToken)
            {
                if (((PostScriptToken) item).Kind != PostScriptTokenKind.EndList)
                {
                    throw new ImageFormatException5(StringTable.DecodeString(2109646208) + ((PostScriptToken) item) + StringTable.DecodeString(2109646264));
                }

                return list;
            }

            list.Add(item);
        }
    }

    /// <summary>
    /// Reads key-then-value pairs until EndDict, and each key must be a map key token. A map key in
    /// value position is stored as a NameWrapper of its text, any other bare token throws, and a
    /// repeated key makes Dictionary.Add throw ArgumentException.
    /// </summary>
    protected Dictionary<string, object> ReadDictionary()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        while (true)
        {
            PostScriptToken name = ReadNonWhitespaceToken();
            if (name.Kind == PostScriptTokenKind.EndDict)
            {
                return dict;
            }

            if (name.Kind != PostScriptTokenKind.MapKey)
            {
                throw new ImageFormatException5(StringTable.DecodeString(2109646208) + name + StringTable.DecodeString(2109646251));
            }

            object elem = ReadObject();
            if (elem is PostScriptToken && ((PostScriptToken) elem).Kind == PostScriptTokenKind.MapKey)
            {
                object str = ((PostScriptToken) elem).Value;
                dict.Add((string) name.Value, new NameWrapper((string) str));
            }
            else
            {
                if (elem is PostScriptToken)
                {
                    throw new ImageFormatException5(StringTable.DecodeString(2109646208) + ((PostScriptToken) elem) + StringTable.DecodeString(2109646305));
                }

                dict.Add((string) name.Value, elem);
            }
        }
    }

    /// <summary>
    /// Picks the decoding from the first two bytes. FE FF, the UTF-16 big-endian byte order mark,
    /// and FF FE, the little-endian mark, both skip the mark before decoding. Any other start
    /// throws with the whole array decoded into the message, and arrays shorter than two bytes
    /// throw IndexOutOfRangeException.
    /// </summary>
    private static string DecodeText(byte[] data)
    {
        if (data[0] == 254 && data[1] == 255)
        {
            return System.Text.Encoding.BigEndianUnicode.GetString(data, 2, data.Length - 2);
        }

        if (data[0] == 255 && data[1] == 254)
        {
            return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109646081)).GetString(data, 2, data.Length - 2);
        }

        throw new System.Exception(StringTable.DecodeString(2109646093) + EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109646147)).GetString(data, 0, data.Length));
    }
}
