/*
 * Gathers independent internal helpers that share no state with each other: an image pixel loader
 * that hands its work to a shared engine, small value holders and page providers, a segment table
 * with binary search, a locked name-and-bytes container compared by content, readers and writers
 * for fixed binary records, a CDR font record reader and a color fill node. The largest part,
 * PropertyListReader, turns a token stream into nested Dictionary<string, object> and List<object>
 * trees. Parsing goes from ReadValue to ReadObject, which recurses into ReadList and
 * ReadDictionary and returns closing and key tokens so those two can check them. The static path
 * methods then read, assign, merge or deep-copy the resulting trees.
 */
using System;

/// <summary>
/// Stores the loader it is given and the palette taken from the options' raw data settings, and
/// passes true as the last base constructor argument.
/// </summary>
internal class PartialArgb32Loader2 : ClippedRasterSource, SelneNo.IPartialArgb32PixelLoader
{
    protected readonly SelneNo.IPartialArgb32PixelLoader innerLoader;
    protected readonly SelneNo.IColorPalette palette;

    public PartialArgb32Loader2(SelneNo.RasterImage image, SelneNo.Rectangle bounds, SelneNo.IPartialArgb32PixelLoader loader, SelneNo.ImageOptionsBase options)
      : base(image, bounds, options, true)
    {
        this.innerLoader = loader;
        // The settings are fetched once and given to ClippedSourceBase.azbj before ColorPalette is
        // read, so whatever azbj does to them is in place when the palette is taken.
        SelneNo.RawDataSettings rawDataSettings = options.doha();
        ClippedSourceBase.azbj(rawDataSettings);
        this.palette = rawDataSettings.ColorPalette;
    }

    public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        object[] arguments = new object[] { this, pixelsRectangle, pixels, start, end };
        // Process does no pixel work itself: the receiver and all four arguments go, in this
        // order, into an object array that is passed to the shared engine from
        // ScriptResourceLoader together with its resource stream and the fixed entry key, so
        // reordering the array changes what that side receives.
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "&])?%`5Tac", arguments);
    }
}

[Label]
internal sealed class EmptyMarker3
{
    public EmptyMarker3()
    {
    }
}
/********************************/
internal sealed class ChunkState
{
    private bool compressed;
    private byte[] key;
    private byte[] iv;

    /// <summary>
    /// Starts with fresh arrays of 8 and 4 bytes, so GetKey and GetIv return non-null values until
    /// a caller passes null to a setter.
    /// </summary>
    public ChunkState()
    {
        this.SetKey(new byte[8]);
        this.SetIv(new byte[4]);
    }

    public bool GetCompressed()
    {
        return this.compressed;
    }

    public void SetCompressed(bool value)
    {
        this.compressed = value;
    }

    public byte[] GetKey()
    {
        return this.key;
    }

    /// <summary>
    /// Keeps the caller's array reference, so later changes to that array show through GetKey;
    /// SetIv behaves the same way.
    /// </summary>
    public void SetKey(byte[] value)
    {
        this.key = value;
    }

    public byte[] GetIv()
    {
        return this.iv;
    }

    public void SetIv(byte[] value)
    {
        this.iv = value;
    }
}
internal sealed class IntervalTable
{
    private readonly int[] boundaries;

    /// <summary>
    /// Builds segmentCount + 1 boundaries spaced segmentSize apart from zero, then overwrites the
    /// last one with total so the final segment takes any remainder; total 10, segmentCount 3 and
    /// segmentSize 4 give 0, 4, 8, 10, and segmentCount 0 gives the single entry total.
    /// </summary>
    public IntervalTable(int total, int segmentCount, int segmentSize)
    {
        int[] numArray = new int[segmentCount + 1];
        for (int index = 0; index < numArray.Length - 1; ++index)
            numArray[index + 1] = numArray[index] + segmentSize;
        numArray[numArray.Length - 1] = total;
        this.boundaries = numArray;
    }

    /// <summary>
    /// Returns the number of boundaries, one more than the segment count passed to the constructor.
    /// </summary>
    public int GetCount()
    {
        return this.boundaries.Length;
    }

    /// <summary>
    /// IndexerName exposes the indexer as Boundary to other .NET languages; the index must lie from
    /// 0 to GetCount() - 1 or the array access throws.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Boundary")]
    public int this[int index]
    {
        get
        {
            return this.boundaries[index];
        }
    }

    /// <summary>
    /// Binary search for the last boundary not above value; with boundaries 0, 4, 8, 10, value 5
    /// narrows from the middle entry 8 down to index 1, value 8 returns 2, value 10 returns 3 and
    /// values below 0 return 0.
    /// </summary>
    public int FindSegment(int value)
    {
        int length = this.boundaries.Length;
        int index1 = 0;
        while (length - index1 > 1)
        {
            // The shift halves the sum of the two ends to pick the midpoint of the remaining
            // range.
            int index2 = length + index1 >> 1;
            // An exact hit returns at once, so a value lying on a boundary belongs to the segment
            // that starts there.
            if (value == this.boundaries[index2])
            {
                index1 = index2;
                break;
            }
            if (value < this.boundaries[index2])
                length = index2;
            else
                index1 = index2;
        }
        return index1;
    }
}
[Label]
internal sealed class StreamFactoryProvider : IPageProvider
{
    public StreamFactoryProvider()
    {
    }

    /// <summary>
    /// Each call builds a new Solid3DEntity, so callers never share the returned instance.
    /// </summary>
    public CadEntity5 GetPage() { return new Solid3DEntity(); }
}
[Label]
internal sealed class LayerFactoryProvider : IPageSource
{
    public LayerFactoryProvider()
    {
    }

    /// <summary>
    /// Each call builds a new VisitableEntryList.
    /// </summary>
    public CadEntity8 GetPage() { return new VisitableEntryList(); }
}
/// <summary>
/// Holds a name and two byte arrays with one lock per field, so each getter and setter is atomic
/// for its own field, but reading several fields is not one snapshot; equality and hashing go by
/// content.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class CredentialBlob : System.ICloneable
{
    [Serialized]
    private byte[] primaryData;
    [Serialized]
    private byte[] secondaryData;
    [Serialized]
    private FixedAsciiString name;
    /// <summary>
    /// Separate lock objects let threads that touch different fields go on without waiting for each
    /// other.
    /// </summary>
    private readonly object nameLock = new object();
    private readonly object primaryLock = new object();
    private readonly object secondaryLock = new object();

    [DefaultConstructor]
    public CredentialBlob()
    {
    }

    /// <summary>
    /// The name goes through SetName and its length cap, while both arrays are stored by reference.
    /// </summary>
    public CredentialBlob(string name, byte[] primaryData, byte[] secondaryData)
    {
        this.SetName(name);
        this.primaryData = primaryData;
        this.secondaryData = secondaryData;
    }

    /// <summary>
    /// The lock only guards the read of the field; the array returned is the stored one.
    /// </summary>
    public byte[] GetPrimaryData()
    {
        lock (this.primaryLock)
            return this.primaryData;
    }

    public void SetPrimaryData(byte[] value)
    {
        lock (this.primaryLock)
            this.primaryData = value;
    }

    public byte[] GetSecondaryData()
    {
        lock (this.secondaryLock)
            return this.secondaryData;
    }

    public void SetSecondaryData(byte[] value)
    {
        lock (this.secondaryLock)
            this.secondaryData = value;
    }

    /// <summary>
    /// Returns null when no name is set, otherwise the name's string form.
    /// </summary>
    public string GetName()
    {
        lock (this.nameLock)
            return this.name == (FixedAsciiString)null ? (string)null : this.name.ToString();
    }

    /// <summary>
    /// Null clears the name; otherwise the length argument is capped at 255, so a 300-character
    /// string is passed with length 255.
    /// </summary>
    public void SetName(string value)
    {
        lock (this.nameLock)
        {
            if (value == null)
                this.name = (FixedAsciiString)null;
            else
                this.name = new FixedAsciiString(value, Math.Min((int)byte.MaxValue, value.Length), false, '\0');
        }
    }

    /// <summary>
    /// Returns null when no name is set, otherwise the bytes from FixedAsciiString.ToBytes.
    /// </summary>
    public byte[] GetNameBytes()
    {
        lock (this.nameLock)
            return this.name == (FixedAsciiString)null ? (byte[])null : this.name.ToBytes();
    }

    /// <summary>
    /// Builds the name from the bytes as given, with no length cap in this method.
    /// </summary>
    public void SetNameBytes(byte[] bytes)
    {
        lock (this.nameLock)
        {
            if (bytes == null)
                this.name = (FixedAsciiString)null;
            else
                this.name = new FixedAsciiString(bytes, false);
        }
    }

    /// <summary>
    /// False when no name is set, otherwise whatever FixedAsciiString.IsNullTerminated reports.
    /// </summary>
    public bool IsNameEncoded()
    {
        lock (this.nameLock)
        {
            if (this.name == (FixedAsciiString)null)
                return false;
            return this.name.IsNullTerminated();
        }
    }

    /// <summary>
    /// Casting to object keeps this operator from calling itself; two nulls are equal, one null
    /// against an instance is not, and otherwise EqualsContent decides.
    /// </summary>
    public static bool operator ==(CredentialBlob a, CredentialBlob b)
    {
        if ((object)a == null)
            return (object)b == null;
        if ((object)b == null)
            return (object)a == null;
        return a.EqualsContent(b);
    }

    public static bool operator !=(CredentialBlob a, CredentialBlob b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Any object that is not a CredentialBlob, null included, compares unequal.
    /// </summary>
    public override bool Equals(object other)
    {
        return other is CredentialBlob && this.EqualsContent((CredentialBlob)other);
    }

    /// <summary>
    /// Compares the names with FixedAsciiString's != operator and the arrays with
    /// ArrayHelper2.ArrayEquals, stopping at the first difference; other must not be null, since
    /// its fields are read directly.
    /// </summary>
    public bool EqualsContent(CredentialBlob other)
    {
        if (this.name != other.name)
            return false;
        if (!ArrayHelper2.ArrayEquals(this.primaryData, other.primaryData))
            return false;
        return ArrayHelper2.ArrayEquals(this.secondaryData, other.secondaryData);
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>The hash code for this instance.</returns>
    public override int GetHashCode()
    {
        // Starts at 17 and folds in 23 * hash + part for the name and for each byte, skipping null
        // fields; no name, primary data {1} and no secondary data give 17 * 23 + 1 = 392.
        int num = 17;
        lock (this.nameLock)
        {
            if (this.name != (FixedAsciiString)null)
                num = 23 * num + this.name.GetHashCode();
        }
        lock (this.primaryLock)
        {
            if (this.primaryData != null)
            {
                for (int index = 0; index < this.primaryData.Length; ++index)
                    num = 23 * num + this.primaryData[index].GetHashCode();
            }
        }
        lock (this.secondaryLock)
        {
            if (this.secondaryData != null)
            {
                for (int index = 0; index < this.secondaryData.Length; ++index)
                    num = 23 * num + this.secondaryData[index].GetHashCode();
            }
        }
        return num;
    }

    /// <summary>Clones this instance.</summary>
    /// <returns>A clone of current instance.</returns>
    public CredentialBlob CloneDeep()
    {
        // Each field is read under its own lock, one after the other; the name is rebuilt from its
        // string form through SetName, and each array is copied with Array.Clone, so the clone
        // shares no array with this instance.
        string a1;
        lock (this.nameLock)
            a1 = this.name == (FixedAsciiString)null ? (string)null : this.name.ToString();
        byte[] b;
        lock (this.primaryLock)
            b = this.primaryData == null ? (byte[])null : (byte[])this.primaryData.Clone();
        byte[] c;
        lock (this.secondaryLock)
            c = this.secondaryData == null ? (byte[])null : (byte[])this.secondaryData.Clone();
        return new CredentialBlob(a1, b, c);
    }

    /// <summary>
    /// The explicit ICloneable.Clone gives the same independent copy as CloneDeep.
    /// </summary>
    object ICloneable.Clone()
    {
        return (object)this.CloneDeep();
    }
}
/********************************/
/// <summary>
/// Helper class for reading nested dictionary and list data.
/// </summary>
[Label]
internal sealed class PropertyListReader
{
    /// <summary>
    /// Reader for serialized data
    /// </summary>
    private ByteStreamReader reader;

    /// <summary>
    /// Creates helper instance for reading data.
    /// </summary>
    /// <param name="reader"></param>
    public PropertyListReader(ByteStreamReader reader)
    {
        this.reader = reader;
    }

    /// <summary>
    /// Gets regular expression for indexer detection.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex IndexerRegex = new System.Text.RegularExpressions.Regex(StringTable.GetString(1522741814), System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.CultureInvariant);

    /// <summary>
    /// Regular expression for path parts recognition
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex PathPartRegex = new System.Text.RegularExpressions.Regex(StringTable.GetString(1522741801), System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.CultureInvariant);

    /// <summary>
    /// Returns object from Dictionary &lt; that has root class item type
    /// </summary>
    /// <param name="data"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public static System.Collections.Generic.Dictionary<string, object> GetDictionary(object data, string path)
    {
        // Each typed getter is ResolvePath plus a direct cast, so a node of another runtime type
        // throws InvalidCastException.
        return (System.Collections.Generic.Dictionary<string, object>)PropertyListReader.ResolvePath(data, path);
    }

    /// <summary>
    /// Returns object from Dictionary &lt; that has list item type
    /// </summary>
    /// <param name="data"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public static System.Collections.Generic.List<object> GetList(object data, string path)
    {
        return (System.Collections.Generic.List<object>)PropertyListReader.ResolvePath(data, path);
    }

    /// <summary>
    /// Returns byte array from Dictionary &lt; that has byte array type item type
    /// </summary>
    /// <param name="data"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public static byte[] GetBytes(object data, string path)
    {
        return (byte[])PropertyListReader.ResolvePath(data, path);
    }

    /// <summary>
    /// Returns string from Dictionary &lt; that has string type item type
    /// </summary>
    /// <param name="data"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string GetString2(object data, string path)
    {
        return (string)PropertyListReader.ResolvePath(data, path);
    }

    /// <summary>
    /// Returns colors from components source stored at the specified path(target object is a Colors object)
    /// </summary>
    /// <param name="data">Source to retrieve color components</param>
    /// <param name="path">Path to the colors object</param>
    /// <returns></returns>
    public static SelneNo.Color GetColor(object data, string path)
    {
        // Looks for the component list under one of two keys and reads the color space from a
        // companion key in each case; when neither list key is present, the color space stays -1
        // and the list stays null for the call below.
        System.Collections.Generic.Dictionary<string, object> dictionary = PropertyListReader.GetDictionary(data, path);
        int num = -1;
        System.Collections.Generic.List<object> variables = (System.Collections.Generic.List<object>)null;
        if (dictionary.ContainsKey(StringTable.GetString(1522729993)))
        {
            num = (int)dictionary[StringTable.GetString(1522727392)];
            variables = dictionary[StringTable.GetString(1522729993)] as System.Collections.Generic.List<object>;
        }
        else if (dictionary.ContainsKey(StringTable.GetString(1522928618)))
        {
            num = (int)dictionary[StringTable.GetString(1522932355)];
            variables = dictionary[StringTable.GetString(1522928618)] as System.Collections.Generic.List<object>;
        }
        return PropertyListReader.GetColor(num, variables);
    }

    /// <summary>
    /// Converts components array to color
    /// </summary>
    /// <param name="colorSpace">The color space.</param>
    /// <param name="components">The color components.</param>
    /// <returns></returns>
    public static SelneNo.Color GetColor(int colorSpace, System.Collections.Generic.List<object> components)
    {
        // Every entry is replaced in place by its double value, which changes the caller's list
        // and lets each branch cast entries straight to double; scaling by 255 then rounds to
        // even, so 0.5 gives 128 and 1.0 gives 255.
        for (int index = 0; index < components.Count; ++index)
            components[index] = (object)PrimitiveSerializer.ToDouble(components[index]);
        if (colorSpace == 0)
        {
            // The second component is used for all three color channels, giving a gray.
            int R = (int)Math.Round((double)components[0] * (double)byte.MaxValue);
            int num = (int)Math.Round((double)components[1] * (double)byte.MaxValue);
            return SelneNo.Color.FromArgb(R, num, num, num);
        }
        // Four components are scaled and passed to FromArgb in their stored order.
        if (colorSpace == 1)
        {
            int R = (int)Math.Round((double)components[0] * (double)byte.MaxValue);
            int G = (int)Math.Round((double)components[1] * (double)byte.MaxValue);
            int B = (int)Math.Round((double)components[2] * (double)byte.MaxValue);
            int A = (int)Math.Round((double)components[3] * (double)byte.MaxValue);
            return SelneNo.Color.FromArgb(R, G, B, A);
        }
        // Five components: the first is scaled as an int and passed first to FromArgb, and the
        // other four are scaled, cast to bytes and turned into red, green and blue by
        // ColorConverter.CmykBytesToRgb.
        if (colorSpace == 2)
        {
            int num1 = (int)Math.Round((double)components[0] * (double)byte.MaxValue);
            byte num2 = (byte)Math.Round((double)components[1] * (double)byte.MaxValue);
            byte num3 = (byte)Math.Round((double)components[2] * (double)byte.MaxValue);
            byte num4 = (byte)Math.Round((double)components[3] * (double)byte.MaxValue);
            byte num5 = (byte)Math.Round((double)components[4] * (double)byte.MaxValue);
            byte red;
            byte green;
            byte blue;
            ColorConverter.CmykBytesToRgb(num2, num3, num4, num5, out red, out green, out blue);
            return SelneNo.Color.FromArgb(num1, (int)red, (int)green, (int)blue);
        }
        if (colorSpace == 3)
        {
            // This is the alpha. The remaining three components are passed unscaled as Lab values
            // and converted through PELVILIA to RGB, with D65 as the white point.
            int R = (int)Math.Round((double)components[0] * (double)byte.MaxValue);
            double val1 = (double)components[1];
            double val2 = (double)components[2];
            double val3 = (double)components[3];
            double X;
            double Y;
            double Z;
            ColorConverter.LabToPelvilia(val1, val2, val3, out X, out Y, out Z, WhitePoint.D65);
            byte red;
            byte green;
            byte blue;
            ColorConverter.PelviliaToRgb(X, Y, Z, out red, out green, out blue, WhitePoint.D65);
            return SelneNo.Color.FromArgb(R, (int)red, (int)green, (int)blue);
        }
        // Any color space outside 0 to 3 throws, including the -1 the lookup overload passes when
        // it finds no list key.
        throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522741768));
    }

    /// <summary>
    /// Returns an object stored at the specified path
    /// </summary>
    /// <param name="data">Source data</param>
    /// <param name="path">Path to the node</param>
    /// <returns></returns>
    public static object ResolvePath(object data, string path)
    {
        // An empty or null path returns the current node, which is how each recursive step ends
        // after the last part.
        if (string.IsNullOrEmpty(path))
            return data;
        // Dictionary-key parts are tried before list indexers; the matched length is cut from the
        // front of the path and the rest is resolved against the child, so each call consumes one
        // part.
        System.Text.RegularExpressions.Match input1 = PropertyListReader.PathPartRegex.Match(path);
        if (input1 != null && input1.Success)
        {
            string index = input1.Groups[StringTable.GetString(1522741932)].Value;
            // The node must be a Dictionary<string, object>; another type throws
            // InvalidCastException and a missing key throws KeyNotFoundException.
            return PropertyListReader.ResolvePath(((System.Collections.Generic.Dictionary<string, object>)data)[index], path.Substring(input1.Length));
        }
        System.Text.RegularExpressions.Match input2 = PropertyListReader.IndexerRegex.Match(path);
        if (input2 != null && input2.Success)
        {
            // The index is parsed with invariant number formatting; the node must be a
            // List<object> and the index must be below its Count.
            int int32 = int.Parse(input2.Groups[StringTable.GetString(1522927926)].Value, (IFormatProvider)System.Globalization.NumberFormatInfo.InvariantInfo);
            return PropertyListReader.ResolvePath(((System.Collections.Generic.List<object>)data)[int32], path.Substring(input2.Length));
        }
        // A remaining path equal to the terminal table entry decodes the current node as UTF-16
        // bytes instead of going further down.
        if (path.Equals(StringTable.GetString(1522664311)))
            return (object)PropertyListReader.DecodeUnicodeBytes((byte[])data);
        // Text that fits none of the three forms throws, with the leftover path appended to the
        // message.
        throw new System.Exception(StringTable.GetString(1522741910) + path);
    }

    /// <summary>
    /// Returns an object stored at the specified path
    /// </summary>
    /// <param name="data">Source data</param>
    /// <param name="path">Path to the node</param>
    /// <returns></returns>
    public static T ResolveValue<T>(object data, string path)
    {
        // A plain cast of the resolved node, so T must match the stored runtime type; a boxed int
        // read as double throws InvalidCastException.
        return (T)PropertyListReader.ResolvePath(data, path);
    }

    /// <summary>
    /// Stores a value at the specified path
    /// </summary>
    /// <param name="source">Source data</param>
    /// <param name="path">Path to the node</param>
    /// <param name="blockValue">Value to set</param>
    /// <returns></returns>
    public static void AssignPath(object source, string path, object blockValue)
    {
        // Matches parts as ResolvePath does, but stops one level earlier: when nothing, or only
        // the terminal decode entry, follows the current part, the value is stored into that key
        // or slot, so the decode step is never applied on assignment.
        System.Text.RegularExpressions.Match match = PropertyListReader.PathPartRegex.Match(path);
        if (match != null && match.Success)
        {
            string index = match.Groups[StringTable.GetString(1522741932)].Value;
            string rest = path.Substring(match.Length);
            // Dictionary assignment adds a new key or replaces an existing one, so the last part
            // may name a key not yet present.
            if (string.IsNullOrEmpty(rest) || rest.Equals(StringTable.GetString(1522664311)))
                ((System.Collections.Generic.Dictionary<string, object>)source)[index] = blockValue;
            else
                PropertyListReader.AssignPath(((System.Collections.Generic.Dictionary<string, object>)source)[index], rest, blockValue);
        }
        else
        {
            match = PropertyListReader.IndexerRegex.Match(path);
            if (match != null && match.Success)
            {
                int int32 = int.Parse(match.Groups[StringTable.GetString(1522927926)].Value, (IFormatProvider)System.Globalization.NumberFormatInfo.InvariantInfo);
                string rest = path.Substring(match.Length);
                // List assignment only replaces an entry; the index must already exist or the
                // indexer throws ArgumentOutOfRangeException.
                if (string.IsNullOrEmpty(rest) || rest.Equals(StringTable.GetString(1522664311)))
                    ((System.Collections.Generic.List<object>)source)[int32] = blockValue;
                else
                    PropertyListReader.AssignPath(((System.Collections.Generic.List<object>)source)[int32], rest, blockValue);
            }
            else
                throw new System.Exception(StringTable.GetString(1522741910) + path);
        }
    }

    /// <summary>
    /// Overrides node props specified at second parameter into node from first param according to special paths.
    /// </summary>
    /// <param name="baseSettings">Initial node</param>
    /// <param name="derivedSettings">Node with special props</param>
    /// <returns></returns>
    public static System.Collections.Generic.Dictionary<string, object> MergeDictionaries(object baseSettings, object derivedSettings)
    {
        // The base is deep-copied first, so neither input is changed; for base {a: {x: 1, y: 2},
        // b: 3} and derived {a: {y: 5}, c: true}, the result is {a: {x: 1, y: 5}, b: 3, c: true}.
        System.Collections.Generic.Dictionary<string, object> dictionary1 = (System.Collections.Generic.Dictionary<string, object>)PropertyListReader.DeepCopyValue(baseSettings);
        System.Collections.Generic.Dictionary<string, object> dictionary2 = (System.Collections.Generic.Dictionary<string, object>)derivedSettings;
        foreach (System.Collections.Generic.KeyValuePair<string, object> keyValuePair in dictionary2)
        {
            // Only a dictionary on both sides is merged recursively; lists and all other values
            // replace the base entry whole, as deep copies.
            if (keyValuePair.Value is System.Collections.Generic.Dictionary<string, object> && dictionary1.ContainsKey(keyValuePair.Key) && dictionary1[keyValuePair.Key] is System.Collections.Generic.Dictionary<string, object>)
                dictionary1[keyValuePair.Key] = (object)PropertyListReader.MergeDictionaries(dictionary1[keyValuePair.Key], dictionary2[keyValuePair.Key]);
            else
                dictionary1[keyValuePair.Key] = PropertyListReader.DeepCopyValue(dictionary2[keyValuePair.Key]);
        }
        return dictionary1;
    }

    /// <summary>
    /// Clones sources(copies dictionaries and lists by value)
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static object DeepCopyValue(object value)
    {
        // Scalars of these four types are returned as they are.
        if (value is double || value is string || value is int || value is bool)
            return value;
        // Byte arrays come back as the same reference, so a copy shares its byte buffers with the
        // source.
        if (value is byte[])
            return (object)(byte[])value;
        if (value is System.Collections.Generic.List<object>)
        {
            System.Collections.Generic.List<object> objectList = (System.Collections.Generic.List<object>)value;
            System.Collections.Generic.List<object> objectList1 = new System.Collections.Generic.List<object>(objectList.Count);
            foreach (object item in objectList)
                objectList1.Add(PropertyListReader.DeepCopyValue(item));
            return (object)objectList1;
        }
        // Any other type, null included, throws; for null the message is only the table prefix.
        if (!(value is System.Collections.Generic.Dictionary<string, object>))
            throw new System.Exception(StringTable.GetString(1522740605) + (value != null ? value.ToString() : (string)null));
        System.Collections.Generic.Dictionary<string, object> dictionary1 = (System.Collections.Generic.Dictionary<string, object>)value;
        // Keys are kept as they are and every value is copied recursively, with the capacity
        // preset to the source count.
        System.Collections.Generic.Dictionary<string, object> dictionary2 = new System.Collections.Generic.Dictionary<string, object>(dictionary1.Count);
        foreach (System.Collections.Generic.KeyValuePair<string, object> keyValuePair in dictionary1)
            dictionary2.Add(keyValuePair.Key, PropertyListReader.DeepCopyValue(keyValuePair.Value));
        return (object)dictionary2;
    }

    public object ReadValue()
    {
        // Parses one complete value from the current position; a closing or key token at the top
        // level comes back as a PdfToken instead of throwing.
        return this.ReadObject();
    }

    /// <summary>Read a token from reader.</summary>
    protected PdfToken ReadToken()
    {
        return PdfToken.ReadToken(this.reader);
    }

    /// <summary>Reads the token.</summary>
    protected PdfToken ReadNonWhitespaceToken()
    {
        PdfToken token;
        // Whitespace tokens are skipped and the first other token is returned.
        for (token = this.ReadToken(); token.GetKind() == TokenKind.Whitespace; token = this.ReadToken())
        {
        }
        return token;
    }

    /// <summary>Reads the object.</summary>
    /// <returns></returns>
    protected object ReadObject()
    {
        PdfToken token = this.ReadNonWhitespaceToken();
        // Scalars give their value; opening tokens start a nested list or dictionary read from the
        // next token.
        if (token.IsScalar())
            return token.GetValue();
        if (token.GetKind() == TokenKind.StartList)
            return (object)this.ReadList();
        if (token.GetKind() == TokenKind.StartDict)
            return (object)this.ReadDictionary();
        // Closing and key tokens come back as tokens, so ReadList and ReadDictionary can see where
        // a level ends or what follows a key; any other kind throws with the token text.
        if (token.GetKind() == TokenKind.EndList || token.GetKind() == TokenKind.EndDict)
            return (object)token;
        if (token.GetKind() == TokenKind.MapKey)
            return (object)token;
        string str = StringTable.GetString(1522740566);
        PdfToken variables = token;
        string tokenText;
        if (token == null)
        {
            tokenText = (string)null;
        }
        else
        {
            tokenText = variables.ToString();
        }
        throw new BufferDumpException(str + tokenText);
    }

    /// <summary>Parses the list.</summary>
    /// <returns></returns>
    protected System.Collections.Generic.List<object> ReadList()
    {
        // Reads values until the list's closing token; a dictionary close or a key token in its
        // place throws, so mismatched brackets are caught here.
        System.Collections.Generic.List<object> objectList = new System.Collections.Generic.List<object>();
        while (true)
        {
            object item = this.ReadObject();
            if (item is PdfToken)
            {
                if (((PdfToken)item).GetKind() != TokenKind.EndList)
                {
                    string str1 = StringTable.GetString(1522740566);
                    PdfToken variables1 = (PdfToken)item;
                    string b1;
                    if (item == null)
                    {
                        b1 = (string)null;
                    }
                    else
                    {
                        b1 = variables1.ToString();
                    }
                    string str2 = b1;
                    string str3 = StringTable.GetString(1522740558);
                    throw new BufferDumpException(str1 + str2 + str3);
                }
                break;
            }
            else
            {
                objectList.Add(item);
            }
        }
        return objectList;
    }

    /// <summary>Parses the dictionary.</summary>
    /// <returns></returns>
    protected System.Collections.Generic.Dictionary<string, object> ReadDictionary()
    {
        System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<string, object>();
        while (true)
        {
            // Each entry must start with a key token; the closing token ends the dictionary, and
            // any other kind where a key belongs throws.
            PdfToken variables1 = this.ReadNonWhitespaceToken();
            if (variables1.GetKind() == TokenKind.EndDict)
                return dictionary;
            if (variables1.GetKind() != TokenKind.MapKey)
            {
                string str1 = StringTable.GetString(1522740566);
                PdfToken variables2 = variables1;
                string b1;
                if (variables1 == null)
                {
                    b1 = (string)null;
                }
                else
                {
                    b1 = variables2.ToString();
                }
                string str2 = b1;
                string str3 = StringTable.GetString(1522740543);
                throw new BufferDumpException(str1 + str2 + str3);
            }
            object obj = this.ReadObject();

            // A key token in value position is stored as an ImageSource2 built from that token's
            // string value, not read as the key of the next entry.
            if (obj is PdfToken && ((PdfToken)obj).GetKind() == TokenKind.MapKey)
            {
                object key = (object)((PdfToken)obj).GetValue();
                dictionary.Add((string)variables1.GetValue(), (object)new ImageSource2((string)key));
            }
            else
            {
                // A closing token right after a key leaves the entry without a value, so it
                // throws.
                if (obj is PdfToken)
                {
                    string str1 = StringTable.GetString(1522740566);
                    PdfToken variables2 = (PdfToken)obj;
                    string b1;
                    if (obj == null)
                    {
                        b1 = (string)null;
                    }
                    else
                    {
                        b1 = variables2.ToString();
                    }
                    string str2 = b1;
                    string str3 = StringTable.GetString(1522740721);
                    throw new BufferDumpException(str1 + str2 + str3);
                }
                // Dictionary.Add throws ArgumentException if the same key occurs twice in one
                // dictionary.
                dictionary.Add((string)variables1.GetValue(), obj);
            }
        }
    }

    /// <summary>
    /// Convert byte array to string(UTF-16 BE or LE)
    /// </summary>
    /// <param name="byteArray">Byte array to convert</param>
    /// <returns></returns>
    private static string DecodeUnicodeBytes(byte[] byteArray)
    {
        // Checks a two-byte byte order mark: FE FF selects big-endian UTF-16 and FF FE selects the
        // encoding named by the table entry, and both skip the mark; arrays shorter than two bytes
        // throw IndexOutOfRangeException on these checks.
        if ((int)byteArray[0] == 254 && (int)byteArray[1] == (int)byte.MaxValue)
            return System.Text.Encoding.BigEndianUnicode.GetString(byteArray, 2, byteArray.Length - 2);
        if ((int)byteArray[0] == (int)byte.MaxValue && (int)byteArray[1] == 254)
            return EncodingHelper.GetEncodingByName(StringTable.GetString(1522677839)).GetString(byteArray, 2, byteArray.Length - 2);
        // Without a known mark it throws, with the whole array decoded by another named encoding
        // in the message.
        throw new System.Exception(StringTable.GetString(1522740689) + EncodingHelper.GetEncodingByName(StringTable.GetString(1522740643)).GetString(byteArray, 0, byteArray.Length));
    }
}
internal sealed class ConfigBundle
{
    private NameSequence settings;
    private StreamRegistry options;
    private TaggedItemList tagInfo;

    /// <summary>
    /// Default initializer.
    /// </summary>
    public ConfigBundle()
    {
        // The three members are created only here and the setters are private, so the references
        // stay fixed for the object's lifetime.
        this.SetSettings(new NameSequence());
        this.SetOptions(new StreamRegistry());
        this.SetTagInfo(new TaggedItemList(StringTable.GetString(1522697036)));
    }

    public NameSequence GetSettings()
    {
        return this.settings;
    }

    private void SetSettings(NameSequence value)
    {
        this.settings = value;
    }

    public StreamRegistry GetOptions()
    {
        return this.options;
    }

    private void SetOptions(StreamRegistry value)
    {
        this.options = value;
    }

    public TaggedItemList GetTagInfo()
    {
        return this.tagInfo;
    }

    private void SetTagInfo(TaggedItemList value)
    {
        this.tagInfo = value;
    }

    public void WriteTo(System.IO.StreamWriter writer)
    {
        // Only the options and the tag info are handed to TextWriterHelper.WriteEntries.
        TextWriterHelper.WriteEntries(writer, this.GetOptions(), this.GetTagInfo());
    }
}
/********************************/
[Label]
internal sealed class HeaderParser : IChunkReader2
{
    public HeaderParser()
    {
    }

    public int GetCount() { return 1005; }

    /// <summary>
    /// Reads a 16-byte big-endian layout: a 32-bit value and two 16-bit values at offsets 0, 4 and
    /// 6, then the same trio at 8, 12 and 14; bytes past 16 are ignored.
    /// </summary>
    public BinaryRecord ReadChunk(byte[] data)
    {
        ChromaticityRecord record = new ChromaticityRecord();
        // Shorter input throws a PsdFormatException that carries the still-empty record.
        if (data.Length < 16)
            throw new PsdFormatException(StringTable.GetString(1522749073), (BinaryRecord)record);
        record.FirstPoint = new FixedPoint((long)BigEndianConverter.ReadBigEndianUInt32(data, 0));
        record.FirstScaleX = (HeaderVersion)BigEndianConverter.ReadBigEndianInt16(data, 4);
        record.FirstScaleY = (ColorFormat)BigEndianConverter.ReadBigEndianInt16(data, 6);
        record.SecondPoint = new FixedPoint((long)BigEndianConverter.ReadBigEndianUInt32(data, 8));
        record.SecondScaleX = (HeaderVersion)BigEndianConverter.ReadBigEndianInt16(data, 12);
        record.SecondScaleY = (ColorFormat)BigEndianConverter.ReadBigEndianInt16(data, 14);
        return (BinaryRecord)record;
    }
}
internal sealed class Argb32Buffer : PartialArgb32RowBase
{
    public Argb32Buffer(SelneNo.IPartialArgb32PixelLoader loader, MemoryTracker tracker)
      : base(loader, tracker)
    {
    }

    /// <summary>
    /// Reports the size of a single int as the total size.
    /// </summary>
    public override ulong GetTotalSize() { return SizeCalculator.SizeOf<int>(1); }

    /// <summary>
    /// Allocates one int per pixel of the rectangle, so 100 by 50 gives 5000 entries.
    /// </summary>
    protected override int[] GetPixelBuffer(SelneNo.Rectangle rectangle) { return new int[rectangle.Width * rectangle.Height]; }
}
[Label]
internal sealed class FormatTags
{
    /// <summary>
    /// The private constructor keeps the class from being created; it only holds static values.
    /// </summary>
    private FormatTags()
    {
    }

    public static readonly string PrimaryTag = StringTable.GetString(1523015174);

    public static readonly string SecondaryTag = StringTable.GetString(1523015396);

    /// <summary>
    /// Reads the same table entry as SecondaryTag, so the two fields hold equal strings.
    /// </summary>
    public static readonly string FallbackTag = StringTable.GetString(1523015396);

    public static readonly int AlphabetSize = 26;
    public static readonly int DigitCount = 10;
}
[Label]
[Configuration(FormatKind.Binary)]
internal sealed class RecordHeader2 : BinaryRecord
{
    [Serialized]
    private FixedPoint scaleFactor;
    private ColorFormat unit;

    [DefaultConstructor]
    public RecordHeader2()
    {
        // The scale starts at the upper limit 0.15 that SetScaleFactor allows, and Unit starts as
        // Rgb.
        this.SetFlags(1009);
        this.SetScaleFactor(0.15);
        this.Unit = ColorFormat.Rgb;
    }

    /// <summary>
    /// Matches WriteData, which writes three 16-bit values, 6 bytes in all.
    /// </summary>
    public override int GetDataLength() { return 6; }

    public override int GetFixedLength() { return 5; }

    public double GetScaleFactor()
    {
        return scaleFactor.ToDouble();
    }

    /// <summary>
    /// Accepts 0 through 0.15 inclusive; a value outside that range throws
    /// ArgumentOutOfRangeException with the value in its message.
    /// </summary>
    public void SetScaleFactor(double value)
    {
        if (value < 0.0 || value > 0.15)
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522748764), StringTable.GetString(1522748737) + value.ToString());
        this.scaleFactor = new FixedPoint(value);
    }

    /// <summary>
    /// The property, not the unit field, carries the Serialized attribute.
    /// </summary>
    [Serialized]
    public ColorFormat Unit
    {
        get { return this.unit; }
        set { this.unit = value; }
    }

    /// <summary>
    /// Writes the integer part, the fraction part and the unit as big-endian ushort values in that
    /// order; the byte count has to stay equal to GetDataLength.
    /// </summary>
    protected override void WriteData(SelneNo.StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianUInt16((ushort)this.scaleFactor.IntegerPart));
        stream.Write(BigEndianConverter.GetBytesBigEndianUInt16((ushort)this.scaleFactor.FractionPart));
        stream.Write(BigEndianConverter.GetBytesBigEndianUInt16((ushort)(int)this.Unit));
    }
}
internal sealed class CdrFontReader : RecordProcessorBase
{
    public CdrFontReader()
    {
    }

    /// <summary>Calculates font encoding.</summary>
    /// <param name="fontName">Font name.</param>
    /// <returns>Font encoding</returns>
    private static short GetFontEncoding(string fontName)
    {
        // Builds the table anew on each call and returns the value of the first key the
        // enumeration finds as an ordinal substring of the name; if none matches, one more
        // substring check gives 204, and otherwise the result is 0.
        short num = 0;
        foreach (System.Collections.Generic.KeyValuePair<string, short> keyValuePair in new System.Collections.Generic.Dictionary<string, short>()
        {
            {
                StringTable.GetString(1522915595),
                (short) 238
            },
            {
                StringTable.GetString(1522915837),
                (short) 204
            },
            {
                StringTable.GetString(1522915821),
                (short) 204
            },
            {
                StringTable.GetString(1522915798),
                (short) 204
            },
            {
                StringTable.GetString(1522915803),
                (short) 186
            },
            {
                StringTable.GetString(1522915785),
                (short) 161
            },
            {
                StringTable.GetString(1522915772),
                (short) 162
            },
            {
                StringTable.GetString(1522915745),
                (short) 162
            },
            {
                StringTable.GetString(1522915754),
                (short) 177
            },
            {
                StringTable.GetString(1522915736),
                (short) 178
            },
            {
                StringTable.GetString(1522915726),
                (short) 222
            }
        })
        {
            if (fontName.IndexOf(keyValuePair.Key, StringComparison.Ordinal) >= 0)
                return keyValuePair.Value;
        }
        if (fontName.IndexOf(StringTable.GetString(1522915442), StringComparison.Ordinal) >= 0)
            num = (short)204;
        return num;
    }

    /// <summary>
    /// Reads a font id and an encoding as 16-bit values, skips 14 bytes and reads a zero-terminated
    /// name; other object types return before anything is read from the stream.
    /// </summary>
    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, int length)
    {
        SelneNo.FileFormats.Cdr.Objects.CdrFont font = cdrObject as SelneNo.FileFormats.Cdr.Objects.CdrFont;
        if (font == null)
            return;
        short num1 = reader.ReadInt16();
        short num2 = reader.ReadInt16();
        reader.GetStream().Seek(14L, System.IO.SeekOrigin.Current);
        string str = string.Empty;
        // From version 1200, the name is read in 16-bit units rebuilt as little-endian byte pairs,
        // so units 0x0041, 0x0042, 0 give AB; older versions read single bytes, each decoded on
        // its own as UTF-8.
        if ((int)cdrReader.Version >= 1200)
        {
            while (true)
            {
                short num3 = reader.ReadInt16();
                if (num3 == (short)0)
                    break;
                str += System.Text.Encoding.Unicode.GetString(new byte[2]
                {
                    (byte) num3,
                    (byte) ((int) num3 >> 8)
                });
            }
        }
        else
        {
            while (true)
            {
                byte num3 = reader.ReadByteValue();
                if (num3 == (byte)0)
                    break;
                str += System.Text.Encoding.UTF8.GetString(new byte[1]
                {
                    num3
                });
            }
        }
        // An encoding of 0 is replaced by one derived from the font name.
        if ((int)num2 == 0)
            num2 = CdrFontReader.GetFontEncoding(str);
        font.FontName = str;
        font.Encoding = num2;
        // A font with the same id replaces the earlier entry instead of Add throwing on a
        // duplicate key.
        if (cdrReader.Document.Fonts.ContainsKey((int)num1))
            cdrReader.Document.Fonts[(int)num1] = font;
        else
            cdrReader.Document.Fonts.Add((int)num1, font);
    }
}
[Label]
internal sealed class ObjectFactoryProvider : IPageProvider
{
    public ObjectFactoryProvider()
    {
    }

    public CadEntity5 GetPage() { return new CadLorriVanntity3(); }
}
internal sealed class EmfRegionDataHeaderIO
{
    public EmfRegionDataHeaderIO()
    {
    }

    /// <summary>
    /// Object initializers run in written order, so size, type, rectangle count and region size are
    /// read as four 32-bit values before the bounds rectangle.
    /// </summary>
    public static SelneNo.FileFormats.Emf.Emf.Objects.EmfRegionDataHeader ReadRegionDataHeader(System.IO.BinaryReader reader)
    {
        return new SelneNo.FileFormats.Emf.Emf.Objects.EmfRegionDataHeader()
        {
            Size = reader.ReadInt32(),
            Type = reader.ReadInt32(),
            CountRects = reader.ReadInt32(),
            RgnSize = reader.ReadInt32(),
            Bounds = RectangleSerializer.ReadRectangle(reader)
        };
    }

    /// <summary>
    /// Writes in the same order ReadRegionDataHeader reads, so a change to one method needs the
    /// same change in the other.
    /// </summary>
    public static void WriteRegionDataHeader(System.IO.BinaryWriter writer, SelneNo.FileFormats.Emf.Emf.Objects.EmfRegionDataHeader header)
    {
        writer.Write(header.Size);
        writer.Write(header.Type);
        writer.Write(header.CountRects);
        writer.Write(header.RgnSize);
        RectangleSerializer.WriteRectangle(writer, header.Bounds);
    }
}
[Label]
internal sealed class ColorFillNode : ObservableItem, IColorStyled, IPolicyProvider
{
    private SelneNo.Color color;
    private NamedGroupRecord node;

    internal ColorFillNode()
    {
    }

    public SelneNo.Color GetColor()
    {
        return this.color;
    }

    /// <summary>
    /// Equal colors return early, so RaiseChanged fires only on an actual change.
    /// </summary>
    public void SetColor(SelneNo.Color value)
    {
        if (this.color == value)
            return;
        this.color = value;
        this.RaiseChanged();
    }

    public override FillKind GetPolicy() { return FillKind.Color; }

    /// <summary> Updates the value. </summary>
    internal void ApplyColorToChildren()
    {
        // Needs LoadColorFromNode to have set node first; every child whose handler reports the
        // matching table string gets the current color through
        // PsdDescriptorWriter.WriteColorRecord.
        foreach (WmfObjectBase child in this.node.GetChildren())
        {
            if (child.GetHandler().caqt() == StringTable.GetString(1522727203))
            {
                PsdDescriptorWriter.WriteColorRecord((NamedGroupRecord)child, this.GetColor());
            }
        }
    }

    /// <summary>
    /// Keeps the source as the node that ApplyColorToChildren later writes to, and sets the color
    /// field directly, so no change event is raised; if several children match, the last one's
    /// color is kept.
    /// </summary>
    internal void LoadColorFromNode(WmfObjectBase source)
    {
        this.node = (NamedGroupRecord)source;
        foreach (WmfObjectBase child in this.node.GetChildren())
        {
            if (child.GetHandler().caqt() == StringTable.GetString(1522727203))
            {
                NamedGroupRecord group = (NamedGroupRecord)child;
                this.color = PsdDescriptorWriter.ParseColor(group);
            }
        }
    }
}
