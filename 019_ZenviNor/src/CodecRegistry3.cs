/*
 * Collects several parts of a file-format library: a locked registry of stream loaders, a tagged
 * JSON-style value node, a CAD entity comparer, a few subclasses that return constants, a PLT
 * command reader, and IFC entity and type factories. CodecRegistry3 keeps its loaders in one list
 * behind a single lock. LoadCore tries the loaders from newest to oldest on a rewound container,
 * and LoadDocumentCore returns the winning loader's result. JsonValue pairs a value with a
 * NodeKind5 tag, derives the tag again from the runtime type in SetValue, and sends equality and
 * ordering through CompareValues. CadEntityHandleComparer orders entities by hexadecimal handles,
 * using a table's sort value where the table has one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

internal static class CodecRegistry3
{
    /// <summary>
    /// Every read and write of this list happens under syncRoot. Order matters: FindByTypeName and
    /// LoadCore scan from the end, so a later registration is tried before an earlier one.
    /// </summary>
    private static readonly List<IStreamLoader2> loaders;

    private static object syncRoot;

    /// <summary>
    /// The list and the lock are created before the two PluginLoader.Initialize calls, so the
    /// registry is usable by whatever those calls do.
    /// </summary>
    static CodecRegistry3()
    {
        loaders = new List<IStreamLoader2>();
        syncRoot = new object();
        PluginLoader.Initialize(ComponentKind.Loaders);
        PluginLoader.Initialize(ComponentKind.ZaldeTorrawing);
    }

    /// <summary>
    /// ORs together the format flags of every registered loader, so loaders reporting A and B give
    /// A|B. With no loaders the result stays Undefined.
    /// </summary>
    public static ImageFormat5 GetSupportedFormats()
    {
        ImageFormat5 formats = ImageFormat5.Undefined;
        lock (syncRoot)
        {
            foreach (IStreamLoader2 loader in loaders)
            {
                formats |= loader.GetFormat();
            }
        }
        return formats;
    }

    /// <summary>
    /// Returns a new array copied under the lock. Callers can enumerate it without holding
    /// syncRoot, and later Register or Unregister calls do not change it.
    /// </summary>
    public static IStreamLoader2[] GetLoaders()
    {
        lock (syncRoot)
        {
            return loaders.ToArray();
        }
    }

    /// <summary>
    /// Adds the loader without the null and single-flag checks that RegisterChecked applies. Adding
    /// the same loader twice leaves two entries.
    /// </summary>
    public static void Register(IStreamLoader2 loader)
    {
        lock (syncRoot)
        {
            loaders.Add(loader);
        }
    }

    /// <summary>
    /// Matches on the simple runtime type Name, without a namespace, using ordinal string equality.
    /// Returns null when the list is empty or nothing matches.
    /// </summary>
    public static IStreamLoader2 FindByTypeName(string typeName)
    {
        int index;
        IStreamLoader2 result = null;
        lock (syncRoot)
        {
            // The scan runs from the end and stops at the first match, so the latest registered
            // loader with that type name wins. With A at index 0 and B at index 1 both matching,
            // B is returned.
            for (index = loaders.Count - 1; index >= 0; index--)
            {
                IStreamLoader2 loader = loaders[index];
                if (loader.GetType().Name == typeName)
                {
                    result = loader;
                    break;
                }
            }
        }
        return result;
    }

    public static IStreamLoader2 FindByFormat(ImageFormat5 format)
    {
        int index;
        IStreamLoader2 result = null;
        lock (syncRoot)
        {
            // A backward scan without a break: the earliest registered loader whose format
            // equals the argument exactly is returned. A combined flag value only matches a loader
            // reporting that same combination.
            for (index = loaders.Count - 1; index >= 0; index--)
            {
                IStreamLoader2 loader = loaders[index];
                if (loader.GetFormat() == format)
                {
                    result = loader;
                }
            }
        }
        return result;
    }

    public static IStreamLoader2 Load(Stream stream, EntityAppearance options)
    {
        return LoadCore(stream, options, true);
    }

    /// <summary>
    /// The registry lock is held for the whole attempt, so Register and Unregister wait until
    /// loading ends. The first loader whose TryLoad returns true is returned, and null means none
    /// accepted the stream. releaseCache controls whether the stream's ImageCache entry is released
    /// afterwards.
    /// </summary>
    internal static IStreamLoader2 LoadCore(Stream stream, EntityAppearance options, bool releaseCache)
    {
        lock (syncRoot)
        {
            // A second lock, obtained from SharedStream.GetSyncRoot for this stream, is taken
            // inside the registry lock. Both locks are held until the container is disposed.
            lock (SharedStream.GetSyncRoot(stream, new object()))
            {
                SharedStream shared = null;
                // The stream is rewound to 0 only when it unwraps to a SharedStream that wraps a
                // FileStream and is not yet disposed. Any other stream keeps its current position
                // here.
                if (SharedStream.TryUnwrap(stream, out shared) && shared.GetInnerStream() is FileStream && !shared.IsDisposed())
                {
                    stream.Position = 0L;
                }
                ZenviNor.StreamContainer container = new ZenviNor.StreamContainer(stream);
                try
                {
                    // Loaders run newest first. With A registered before B, B gets the first
                    // chance to claim the stream, and A is tried only if B declines.
                    for (int index = loaders.Count - 1; index >= 0; index--)
                    {
                        IStreamLoader2 loader = loaders[index];
                        lock (container.SyncRoot)
                        {
                            // Each loader starts from the container's beginning, so bytes read by
                            // an earlier loader that declined do not shift where the next loader
                            // starts.
                            container.SeekBegin();
                            if (loader.TryLoad(container, options))
                            {
                                return loader;
                            }
                        }
                    }
                }
                finally
                {
                    lock (container.SyncRoot)
                    {
                        // The cache entry is released only when releaseCache is true and the
                        // container does not dispose the stream on close. The non-short-circuit &
                        // evaluates both operands, which are plain bools. This finally block also
                        // runs when a loader has just been returned.
                        if (!container.IsStreamDisposedOnClose & releaseCache)
                        {
                            SharedStream cached = null;
                            if (SharedStream.TryUnwrap(container, out cached))
                            {
                                ImageCache.GetInstance().Release(cached);
                            }
                        }
                    }
                    // The container is rewound before disposal, including after a successful load.
                    container.SeekBegin();
                    container.Dispose();
                }
            }
        }
        // Reached only when every loader declined, or when the list was empty.
        return null;
    }

    public static IShapeReader LoadDocument(Stream stream, EntityAppearance options)
    {
        return LoadDocumentCore(stream, options, true);
    }

    /// <summary>
    /// Returns the matched loader's GetLoadResult, or null when LoadCore found no loader.
    /// releaseCache is passed through unchanged.
    /// </summary>
    internal static IShapeReader LoadDocumentCore(Stream stream, EntityAppearance options, bool releaseCache)
    {
        IShapeReader result = null;
        IStreamLoader2 loader = LoadCore(stream, options, releaseCache);
        if (loader != null)
        {
            result = loader.GetLoadResult();
        }
        return result;
    }

    /// <summary>
    /// The checked form of Register. A null loader throws ArgumentNullException. A loader whose
    /// format is not a single power-of-two flag throws ArgumentException, so combined flags such as
    /// A|B are refused here.
    /// </summary>
    public static void RegisterChecked(IStreamLoader2 loader)
    {
        if (loader == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750510));
        }
        if (!PowerOfTwoExtensions.IsPowerOfTwo(loader.GetFormat()))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923750553), ResourceStrings2.GetString(-923750574));
        }
        lock (syncRoot)
        {
            loaders.Add(loader);
        }
    }

    /// <summary>
    /// Null throws. List.Remove deletes only the first matching entry, so a loader registered twice
    /// through Register stays once. An unknown loader is ignored.
    /// </summary>
    public static void Unregister(IStreamLoader2 loader)
    {
        if (loader == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750617));
        }
        lock (syncRoot)
        {
            loaders.Remove(loader);
        }
    }
}
/// <summary>
/// A leaf node that holds one boxed value and a NodeKind5 tag. Equality and IComparable go through
/// CompareValues under that tag, so values of different runtime types, such as int 3 and long 3
/// tagged Integer, compare as equal.
/// </summary>
internal class JsonValue : Node4, IEquatable<JsonValue>, IFormattable, IComparable
{
    private NodeKind5 valueType;

    private object value;

    internal JsonValue(object initialValue, NodeKind5 kind)
    {
        value = initialValue;
        valueType = kind;
    }

    /// <summary>
    /// Copies the other node's value reference and kind. Annotations are copied when state is null
    /// or reports design mode, and are skipped only when state exists and is not in design mode.
    /// </summary>
    internal JsonValue(JsonValue other, DesignModeState state) : this(other.GetValue(), other.Type)
    {
        if (state?.IsDesignMode() ?? true)
        {
            CopyAnnotations(this, other);
        }
    }

    /// <summary>
    /// A non-JsonValue or null node gives false, the same instance gives true, and anything else
    /// needs an equal kind and a CompareValues result of 0.
    /// </summary>
    internal override bool DeepEquals(Node4 node)
    {
        JsonValue other = node as JsonValue;
        if (other == null)
        {
            return false;
        }
        if ((object)other == this)
        {
            return true;
        }
        return ValuesEqual(this, other);
    }

    public override bool HasValues
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Orders two raw values by the rules of kind. A reference-equal pair, including two nulls,
    /// gives 0, and a null sorts below any non-null value. An invalid pairing throws instead of
    /// returning an order.
    /// </summary>
    internal static int CompareValues(NodeKind5 kind, object left, object right)
    {
        if (left == right)
        {
            return 0;
        }
        if (right == null)
        {
            return 1;
        }
        if (left == null)
        {
            return -1;
        }
        switch (kind)
        {
        case NodeKind5.Integer:
            // ulong and decimal values go through decimal, which holds every ulong and long
            // exactly. For example, ulong 18446744073709551615 against long 1 gives 1, where a
            // conversion to Int64 would overflow.
            if (left is ulong || right is ulong || left is decimal || right is decimal)
            {
                return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
            }
            // Any floating operand moves the comparison to CompareFloats, so int 2 against double
            // 2.0000000001 may count as equal.
            if (left is float || right is float || left is double || right is double)
            {
                return CompareFloats(left, right);
            }
            // All remaining integral operands, including sbyte, uint and enums, compare as Int64.
            return Convert.ToInt64(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToInt64(right, CultureInfo.InvariantCulture));
        case NodeKind5.Float:
            // A Float-tagged pair still uses decimal when either side is ulong or decimal, and
            // uses the approximate double comparison otherwise.
            if (left is ulong || right is ulong || left is decimal || right is decimal)
            {
                return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
            }
            return CompareFloats(left, right);
        case NodeKind5.Comment:
        case NodeKind5.String:
        case NodeKind5.Raw:
        {
            // All three text kinds compare the invariant string forms ordinally by char code, so
            // "B" (66) sorts before "a" (97), and "10" sorts before "9".
            string leftText = Convert.ToString(left, CultureInfo.InvariantCulture);
            string rightText = Convert.ToString(right, CultureInfo.InvariantCulture);
            return string.CompareOrdinal(leftText, rightText);
        }
        case NodeKind5.Boolean:
        {
            bool leftBool = Convert.ToBoolean(left, CultureInfo.InvariantCulture);
            bool rightBool = Convert.ToBoolean(right, CultureInfo.InvariantCulture);
            return leftBool.CompareTo(rightBool);
        }
        // The left value must already be a DateTime for the cast, while the right one may be
        // anything Convert.ToDateTime accepts, such as a date string.
        case NodeKind5.Date:
        {
            DateTime leftDate = (DateTime)left;
            DateTime rightDate = Convert.ToDateTime(right, CultureInfo.InvariantCulture);
            return leftDate.CompareTo(rightDate);
        }
        case NodeKind5.Bytes:
        {
            // The right value must be a byte array. The left value is passed as byte[] or as null
            // when it is some other type.
            byte[] rightBytes = right as byte[];
            if (rightBytes == null)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-922959433));
            }
            return Guard.CompareBytes(left as byte[], rightBytes);
        }
        case NodeKind5.Guid:
        {
            if (!(right is Guid))
            {
                throw new ArgumentException(ResourceStrings2.GetString(-922959470));
            }
            Guid leftGuid = (Guid)left;
            Guid rightGuid = (Guid)right;
            return leftGuid.CompareTo(rightGuid);
        }
        case NodeKind5.Uri:
        {
            Uri rightUri = right as Uri;
            if (rightUri == null)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-922959489));
            }
            Uri leftUri = (Uri)left;
            // A Uri compares through Comparer<string>.Default on ToString(), which is
            // culture-sensitive, unlike the ordinal comparison used for the text kinds.
            return Comparer<string>.Default.Compare(leftUri.ToString(), rightUri.ToString());
        }
        case NodeKind5.TimeSpan:
        {
            if (!(right is TimeSpan))
            {
                throw new ArgumentException(ResourceStrings2.GetString(-922959523));
            }
            TimeSpan leftSpan = (TimeSpan)left;
            TimeSpan rightSpan = (TimeSpan)right;
            return leftSpan.CompareTo(rightSpan);
        }
        // Kinds without a case land here, Null and Undefined among them. Those two reach this line
        // only when a value is non-null, because a pair of nulls already returned 0.
        default:
            throw Guard.CreateArgumentOutOfRange(ResourceStrings2.GetString(-922959610), kind, StringHelpers.Format(ResourceStrings2.GetString(-922959594), CultureInfo.InvariantCulture, kind));
        }
    }

    /// <summary>
    /// Both values are converted to double. Near-equal values count as equal before the exact
    /// CompareTo, so a tiny difference can still give 0.
    /// </summary>
    private static int CompareFloats(object left, object right)
    {
        double leftDouble = Convert.ToDouble(left, CultureInfo.InvariantCulture);
        double rightDouble = Convert.ToDouble(right, CultureInfo.InvariantCulture);
        if (DigitMath.AreApproximatelyEqual(leftDouble, rightDouble))
        {
            return 0;
        }
        return leftDouble.CompareTo(rightDouble);
    }

    internal override Node4 CloneWith(DesignModeState state)
    {
        return new JsonValue(this, state);
    }

    public static JsonValue FromComment(string text)
    {
        return new JsonValue(text, NodeKind5.Comment);
    }

    public static JsonValue CreateNull()
    {
        return new JsonValue(null, NodeKind5.Null);
    }

    public static JsonValue CreateUndefined()
    {
        return new JsonValue(null, NodeKind5.Undefined);
    }

    /// <summary>
    /// Derives the tag from the candidate's runtime type, checking in order: null, string, integral
    /// types, enums, floating and decimal, DateTime, byte[], bool, Guid, Uri, TimeSpan. Any other
    /// type throws ArgumentException.
    /// </summary>
    private static NodeKind5 GetValueType(NodeKind5? current, object candidate)
    {
        if (candidate == null)
        {
            return NodeKind5.Null;
        }
        // The current kind is passed along so that a string value can keep a Comment or Raw tag
        // instead of falling back to String.
        if (candidate is string)
        {
            return GetStringValueType(current);
        }
        if (candidate is long || candidate is int || candidate is short || candidate is sbyte || candidate is ulong || candidate is uint || candidate is ushort || candidate is byte)
        {
            return NodeKind5.Integer;
        }
        if (candidate is Enum)
        {
            return NodeKind5.Integer;
        }
        // decimal counts as Float even though it is exact. WriteTo still writes it as decimal.
        if (candidate is double || candidate is float || candidate is decimal)
        {
            return NodeKind5.Float;
        }
        if (candidate is DateTime)
        {
            return NodeKind5.Date;
        }
        if (candidate is byte[])
        {
            return NodeKind5.Bytes;
        }
        if (candidate is bool)
        {
            return NodeKind5.Boolean;
        }
        if (candidate is Guid)
        {
            return NodeKind5.Guid;
        }
        if (candidate is Uri)
        {
            return NodeKind5.Uri;
        }
        if (candidate is TimeSpan)
        {
            return NodeKind5.TimeSpan;
        }
        throw new ArgumentException(StringHelpers.Format(ResourceStrings2.GetString(-922957236), CultureInfo.InvariantCulture, candidate.GetType()));
    }

    /// <summary>
    /// Keeps Comment, String or Raw when the current kind is one of them. Otherwise the result is
    /// String, so a node tagged Integer that receives "abc" becomes String.
    /// </summary>
    private static NodeKind5 GetStringValueType(NodeKind5? current)
    {
        if (!current.HasValue)
        {
            return NodeKind5.String;
        }
        NodeKind5 kind = current.GetValueOrDefault();
        if (kind == NodeKind5.Comment || (kind == NodeKind5.String || kind == NodeKind5.Raw))
        {
            return current.GetValueOrDefault();
        }
        return NodeKind5.String;
    }

    public override NodeKind5 Type
    {
        get
        {
            return valueType;
        }
    }

    public object GetValue()
    {
        return value;
    }

    /// <summary>
    /// The tag is derived again only when the runtime type changes. Replacing one string with
    /// another keeps a Raw or Comment tag, while replacing an int with a string re-derives it.
    /// Setting a string on a Null-tagged node gives String.
    /// </summary>
    public void SetValue(object newValue)
    {
        System.Type currentType = value?.GetType();
        System.Type newType = newValue?.GetType();
        if (currentType != newType)
        {
            valueType = GetValueType(valueType, newValue);
        }
        value = newValue;
    }

    public override void WriteTo(ConversionTarget writer, params ConverterBase2[] converters)
    {
        ConverterBase2 converter;
        // A converter is consulted only when the list is non-empty and the value is non-null. It
        // must be found for the value's exact runtime type and report CanWrite. Otherwise the tag
        // decides the output.
        if (converters != null && converters.Length != 0 && value != null)
        {
            converter = SerializerSettings.FindHandler(converters, value.GetType());
            if (converter != null)
            {
                if (converter.CanWrite())
                {
                    converter.Apply(writer, value, SerializerSettings.CreateDefault());
                    return;
                }
            }
        }
        switch (valueType)
        {
        default:
            break;
        case NodeKind5.Comment:
            writer.WriteComment(value?.ToString());
            return;
        case NodeKind5.Raw:
            writer.WriteRawValue(value?.ToString());
            return;
        case NodeKind5.Null:
            writer.WriteNull();
            return;
        case NodeKind5.Undefined:
            writer.WriteUndefined();
            return;
        case NodeKind5.Integer:
            // int, long and ulong are written with their own overloads. Other integral types and
            // enums are widened through Convert.ToInt64 first.
            if (value is int)
            {
                writer.WriteValue((int)value);
                return;
            }
            if (value is long)
            {
                writer.WriteValue((long)value);
                return;
            }
            if (value is ulong)
            {
                writer.WriteValue((ulong)value);
                return;
            }
            writer.WriteValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            return;
        case NodeKind5.Float:
            // decimal, double and float keep their own precision. Any other value tagged Float is
            // written as a double.
            if (value is decimal)
            {
                writer.WriteValue((decimal)value);
                return;
            }
            if (value is double)
            {
                writer.WriteValue((double)value);
                return;
            }
            if (value is float)
            {
                writer.WriteValue((float)value);
                return;
            }
            writer.WriteValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            return;
        case NodeKind5.String:
            writer.WriteValue(value?.ToString());
            return;
        case NodeKind5.Boolean:
            writer.WriteValue(Convert.ToBoolean(value, CultureInfo.InvariantCulture));
            return;
        case NodeKind5.Date:
            writer.WriteValue(Convert.ToDateTime(value, CultureInfo.InvariantCulture));
            return;
        case NodeKind5.Bytes:
            writer.WriteValue((byte[])value);
            return;
        case NodeKind5.Guid:
            // Guid and TimeSpan are written as nullable values, so a null value goes to the
            // nullable overload and not to a cast that would fail.
            writer.WriteValue(value == null ? default(Guid?) : (Guid?)value);
            return;
        case NodeKind5.TimeSpan:
            writer.WriteValue(value == null ? default(TimeSpan?) : (TimeSpan?)value);
            return;
        case NodeKind5.Uri:
            writer.WriteValue((Uri)value);
            return;
        }
        // Reached only through the default branch, meaning a tag that none of the cases handles.
        throw Guard.CreateArgumentOutOfRange(ResourceStrings2.GetString(-923390619), valueType, ResourceStrings2.GetString(-922962255));
    }

    /// <summary>
    /// Mixes the kind into the hash with XOR, so an Integer 0 and a String "" holding different
    /// hashes of their own still differ here by their kinds.
    /// </summary>
    internal override int ComputeHash()
    {
        int valueHash = value != null ? value.GetHashCode() : 0;
        int kind = (int)valueType;
        return kind.GetHashCode() ^ valueHash;
    }

    private static bool ValuesEqual(JsonValue left, JsonValue right)
    {
        if ((object)left == right)
        {
            return true;
        }
        if (left.valueType != right.valueType)
        {
            return false;
        }
        return CompareValues(left.valueType, left.value, right.value) == 0;
    }

    public bool Equals(JsonValue other)
    {
        if (other == null)
        {
            return false;
        }
        return ValuesEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        JsonValue other = obj as JsonValue;
        if (other == null)
        {
            return false;
        }
        return Equals(other);
    }

    /// <summary>
    /// Uses only the value's hash, so the kind does not take part.
    /// </summary>
    public override int GetHashCode()
    {
        if (value == null)
        {
            return 0;
        }
        return value.GetHashCode();
    }

    public override string ToString()
    {
        if (value == null)
        {
            return string.Empty;
        }
        return value.ToString();
    }

    /// <summary>
    /// Formats through IFormattable when the value supports it. For example, double 1.5 with "F2"
    /// and the invariant culture gives "1.50". Non-formattable values fall back to ToString(), and
    /// null gives an empty string.
    /// </summary>
    public string ToString(string format, IFormatProvider formatProvider)
    {
        if (value == null)
        {
            return string.Empty;
        }
        IFormattable formattable = value as IFormattable;
        if (formattable != null)
        {
            return formattable.ToString(format, formatProvider);
        }
        return value.ToString();
    }

    /// <summary>
    /// Any non-null object sorts after null. A JsonValue argument is compared by its value, and a
    /// raw object is compared directly under this node's kind.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
        if (obj == null)
        {
            return 1;
        }
        JsonValue other = obj as JsonValue;
        object otherValue;
        NodeKind5 kind;
        if (other != null)
        {
            otherValue = other.GetValue();
            // When this node is String and the other node has a different kind, the other kind is
            // used. For example, String "5" against Integer 3 compares as Int64 5 against 3 and
            // gives 1.
            kind = valueType == NodeKind5.String && valueType != other.valueType ? other.valueType : valueType;
        }
        else
        {
            otherValue = obj;
            kind = valueType;
        }
        return CompareValues(kind, value, otherValue);
    }
}
/// <summary>
/// Orders CAD entities by an unsigned number: the sort value the table assigns to the entity's
/// handle, or the handle itself read as hexadecimal when the table has no entry for it.
/// </summary>
internal sealed class CadEntityHandleComparer : IComparer<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>
{
    private Dictionary<string, ulong> sortHandles = new Dictionary<string, ulong>();

    public CadEntityHandleComparer(SortEntsTableObject2 table)
    {
        List<string> entityHandles = table.GetReactorHandles();
        List<string> orderHandles = table.GetOwnerHandles();
        // The two lists are paired by index up to the shorter length, and any extra entries in the
        // longer list are ignored.
        int count = Math.Min(entityHandles.Count, orderHandles.Count);
        for (int index = 0; index < count; index++)
        {
            string entityHandle = entityHandles[index];
            string orderHandle = orderHandles[index];
            // On a duplicate key, the first pairing wins and later ones are skipped.
            if (!sortHandles.ContainsKey(entityHandle))
            {
                // The paired string is parsed as base 16, so "1A" is stored as 26. Text that is
                // not hexadecimal throws FormatException while the comparer is being built.
                sortHandles.Add(entityHandle, Convert.ToUInt64(orderHandle, 16));
            }
        }
    }

    /// <summary>
    /// If the table maps "1A" to "2", entity "1A" yields 2. An unmapped entity "3" yields 3, so
    /// "1A" sorts first even though 0x1A is 26.
    /// </summary>
    public int Compare(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase a, ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase b)
    {
        ulong first;
        if (!sortHandles.TryGetValue(a.ObjectHandle, out first))
        {
            first = Convert.ToUInt64(a.ObjectHandle, 16);
        }
        ulong second;
        if (!sortHandles.TryGetValue(b.ObjectHandle, out second))
        {
            second = Convert.ToUInt64(b.ObjectHandle, 16);
        }
        return first.CompareTo(second);
    }
}
/// <summary>
/// Reports a fixed Value of 57 and a label read from the resource strings.
/// </summary>
internal sealed class NormalWeightFont : RegisteredEntity
{
    internal override double Value
    {
        get
        {
            return 57d;
        }
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452964);
    }
}
/// <summary>
/// Reports a fixed Value of 94 and its own resource label.
/// </summary>
internal sealed class BoldWeightFont : RegisteredEntity
{
    internal override double Value
    {
        get
        {
            return 94d;
        }
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453304);
    }
}
/// <summary>
/// Reports a fixed Value of -6, and CreateUnit always returns FontStyle3.Italic.
/// </summary>
internal sealed class TypedEntityG : CommandFactoryBase
{
    internal override double Value
    {
        get
        {
            return -6d;
        }
    }

    internal override FontStyle3 CreateUnit()
    {
        return FontStyle3.Italic;
    }
}
internal sealed class DefaultPlotComponent : PlotParserBase
{
    private ObjectReader5 continuationReader;

    /// <summary>
    /// Replaced after every successful extraction by the set that WithFilter returns, so what later
    /// ReadCommands calls try depends on what earlier calls extracted.
    /// </summary>
    private NodeBase extractorSet = new DefaultVisitorSet();

    public DefaultPlotComponent()
    {
    }

    /// <summary>
    /// The end command is built from -1 and a one-byte array that holds a single zero byte.
    /// </summary>
    protected override DataChunk3 CreateEndCommand()
    {
        return new CategoryProvider(-1L, new byte[1]);
    }

    protected override ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties ApplyProperties(ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties)
    {
        return new DefaultPltPlotProperties(properties);
    }

    /// <summary>
    /// Returns at most one command per call. The result is empty when the reader is null, when
    /// reader.GetFlag() is true before or between attempts, or when no extractor succeeds. The
    /// extractors are tried in the order GetChildren yields them, and the first success ends the
    /// scan.
    /// </summary>
    protected override DataChunk3[] ReadCommands(SeekableStreamBase reader)
    {
        List<DataChunk3> commands = new List<DataChunk3>();
        try
        {
            if (reader == null)
            {
                return commands.ToArray();
            }
            if (reader.GetFlag())
            {
                return commands.ToArray();
            }
            foreach (ExtractorBase extractor in extractorSet.GetChildren())
            {
                if (reader.GetFlag())
                {
                    return commands.ToArray();
                }
                DataChunk3 command;
                if (extractor.TryExtract(reader, out command))
                {
                    // The filter is narrowed before the command is returned, so the next call
                    // starts from the narrowed set.
                    extractorSet = extractorSet.WithFilter(command);
                    commands.Add(command);
                    return commands.ToArray();
                }
            }
        }
        catch (Exception)
        {
            // An exception from any extractor discards the partial result, and the method returns
            // an empty array.
            commands.Clear();
        }
        return commands.ToArray();
    }

    /// <summary>
    /// Both the initial reader and a switched reader are wrapped in a new StreamTokenParser, one
    /// built from the raw stream and one from the previous reader.
    /// </summary>
    protected override SeekableStreamBase OpenReader(Stream stream)
    {
        return new StreamTokenParser(stream);
    }

    protected override SeekableStreamBase SwitchReader(SeekableStreamBase reader)
    {
        return new StreamTokenParser(reader);
    }

    /// <summary>
    /// Reuses one ObjectReader5 across calls and resets it with the new commands. A reader returned
    /// earlier therefore moves to the latest command set on the next call.
    /// </summary>
    protected override LazyFilterConverter SelectContinuations(IEnumerable<DataChunk3> commands)
    {
        if (continuationReader == null)
        {
            continuationReader = new ObjectReader5(commands);
        }
        else
        {
            continuationReader.Reset(commands);
        }
        return continuationReader;
    }
}
internal sealed class IfcFastenerType : IEntityProvider2
{
    /// <summary>
    /// Returns a new IFC4X3 entity on every call, so no two callers share an instance.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFastenerType4X3();
    }
}

internal sealed class IfcDimensionCount4X3Factory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDimensionCount4X3();
    }
}

internal sealed class IfcOpenShell : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcOpenShell4X3();
    }
}

/// <summary>
/// Unlike the IFC4X3 providers above, this one builds an IFC4 entity.
/// </summary>
internal sealed class IfcElementAssembly : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcElementAssembly4();
    }
}

/// <summary>
/// Each call returns a new IFC2X3 measure type object.
/// </summary>
internal sealed class RadioActivityMeasureTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRadioActivityMeasure2X3();
    }
}

internal sealed class IfcElectricApplianceType : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcElectricApplianceType2X3();
    }
}

internal sealed class ForceMeasureTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcForceMeasure2X3();
    }
}

internal sealed class IfcEllipse : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcEllipse2X3();
    }
}

internal sealed class IfcPropertyReferenceValue : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPropertyReferenceValue2X3();
    }
}

internal sealed class IfcStructuralProfileProperties : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcStructuralProfileProperties2X3();
    }
}

internal sealed class IfcTableRow : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcTableRow2X3();
    }
}

/// <summary>
/// Each call creates a new IFC2X3 entity, as the providers around it do.
/// </summary>
internal sealed class IfcPlateType : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPlateType2X3();
    }
}

internal sealed class IfcRightCircularCone : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRightCircularCone2X3();
    }
}

internal sealed class IfcFurnitureStandard : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFurnitureStandard2X3();
    }
}
