/// <summary>
/// Serializer turns objects into text and reads them back by stacking a ConditionalCloseStream, a
/// StreamWriter or StreamReader and an object writer or reader over the caller's stream. Every call
/// builds a new FormatterSettingsBase from one static SerializerOptions, which the static
/// constructor fills once, so all calls share the same options. The nested member filter gives one
/// member of SelneNo.RawDataSettings a predicate that always returns false. SerializerSettings
/// keeps its values in an option map under keys from StringTable, with one setter per key and
/// CopyFrom to copy another IRenderSettings2. ItemRegistry exposes its list through a get/set
/// binding added to the inherited entries.
/// </summary>
internal sealed class Serializer
{
    /// <summary>
    /// Assigned only in the static constructor and read by CreateSettings on every call.
    /// </summary>
    private static readonly SerializerOptions DefaultOptions;

    public Serializer() { }

    static Serializer()
    {
        // The enum values are passed as cast numbers and used as they stand.
        SerializerOptions options = new SerializerOptions();
        options.acra((CompressionMode5)3);
        options.acsg((DateFormat)1);
        options.acqy((NameStyle)1);
        DefaultOptions = options;
    }

    public static string SerializeToString(object value)
    {
        // A new MemoryStream starts at position 0, so AfterWrite gets 0 as the start position.
        var memoryStream = new System.IO.MemoryStream();
        long position = memoryStream.Position;

        // The using blocks must close before the bytes are read, because disposing the
        // StreamWriter flushes its buffered text into the stream.
        using (var guardedStream = new ConditionalCloseStream(memoryStream))
        using (var streamWriter = new System.IO.StreamWriter(guardedStream))
        using (var objectWriter = new ObjectWriter(streamWriter))
        {
            CreateSettings().clui(objectWriter, value);
        }

        AfterWrite(value, memoryStream, position);
        // StreamWriter writes UTF-8 by default, so decoding with UTF8 returns the same text.
        return System.Text.Encoding.UTF8.GetString(memoryStream.ToArray());
    }

    public static void Serialize(object value, System.IO.Stream stream)
    {
        // The position is taken before writing so AfterWrite can tell where this value's output
        // began in a stream that may already hold data.
        long position = stream.Position;

        using (var guardedStream = new ConditionalCloseStream(stream))
        using (var streamWriter = new System.IO.StreamWriter(guardedStream))
        using (var objectWriter = new ObjectWriter(streamWriter))
        {
            CreateSettings().clui(objectWriter, value);
        }

        AfterWrite(value, stream, position);
    }

    public static void Serialize<T>(object value, System.IO.Stream stream)
    {
        long position = stream.Position;

        using (var guardedStream = new ConditionalCloseStream(stream))
        using (var streamWriter = new System.IO.StreamWriter(guardedStream))
        using (var objectWriter = new ObjectWriter(streamWriter))
        {
            // typeof(T) goes to clui as a third argument, while value itself is still typed as
            // object.
            CreateSettings().clui(objectWriter, value, typeof(T));
        }

        AfterWrite(value, stream, position);
    }

    public static object Deserialize(System.IO.Stream stream, System.Type type)
    {
        // BeforeRead runs before any reader wraps the stream, so the stream is still at the
        // caller's position.
        BeforeRead(stream);
        using (var guardedStream = new ConditionalCloseStream(stream))
        using (var streamReader = new System.IO.StreamReader(guardedStream))
        using (JsonReader reader = new ObjectTextReader(streamReader))
        {
            return CreateSettings().cluf(reader, type);
        }
    }

    public static object DeserializeAny(System.IO.Stream stream)
    {
        BeforeRead(stream);
        using (var guardedStream = new ConditionalCloseStream(stream))
        using (var streamReader = new System.IO.StreamReader(guardedStream))
        using (JsonReader reader = new ObjectTextReader(streamReader))
        {
            // No target type is passed, so cluf gets only the reader.
            return CreateSettings().cluf(reader);
        }
    }

    /// <summary>
    /// Returns null for null input; otherwise Clone copies each struct value, but references held
    /// inside a struct stay shared.
    /// </summary>
    public static T[] CloneArray<T>(T[] array) where T : struct
    {
        if (array == null)
            return null;

        return (T[])array.Clone();
    }

    /// <summary>
    /// Each row is cloned on its own, so the copy shares no row arrays with the source; for
    /// {{1,2},{3}} it builds a new outer array of length 2 and fills it with copies of {1,2} and
    /// {3}.
    /// </summary>
    public static T[][] CloneJaggedArray<T>(T[][] array) where T : struct
    {
        if (array == null)
            return null;

        // For a single-dimension array GetLength(0) equals Length.
        int length = array.GetLength(0);
        T[][] result = new T[length][];
        for (int i = 0; i < length; i++)
        {
            result[i] = (T[])array[i].Clone();
        }
        return result;
    }

    /// <summary>
    /// A new settings object is built each time, so a caller that changes one cannot affect other
    /// calls; four values are copied from DefaultOptions, and a new SerializerMemberFilter is
    /// attached.
    /// </summary>
    private static FormatterSettingsBase CreateSettings()
    {
        var settings = new FormatterSettingsBase();
        settings.bzjg(DefaultOptions.acqz());
        settings.bzjv(DefaultOptions.acsf());
        settings.bzje(DefaultOptions.acqx());
        settings.dqlr = DefaultOptions.acrr();
        settings.bziu(new SerializerMemberFilter());
        return settings;
    }

    private static void AfterWrite(object value, System.IO.Stream stream, long startPosition)
    {
    }

    private static void BeforeRead(System.IO.Stream stream)
    {
    }

    internal sealed class SerializerMemberFilter : MemberSerializerBase
    {
        /// <summary>
        /// The base descriptor is built first, and only a member that matches both the type and the
        /// name check is changed.
        /// </summary>
        protected override MemberDescriptor CreateMember(System.Reflection.MemberInfo member, FormatKind kind)
        {
            var result = base.CreateMember(member, kind);
            // Both adun() and adub() must match: the type must be SelneNo.RawDataSettings and the
            // name must equal the StringTable string.
            if (result.adun() == typeof(SelneNo.RawDataSettings) &&
                result.adub() == StringTable.GetString(1522911447))
            {
                // The predicate is made on the first match, stored in CachedPredicate, and reused
                // for later matches; it always returns false.
                result.dpzh = PredicateCache.CachedPredicate ?? (PredicateCache.CachedPredicate = new System.Predicate<object>(PredicateCache.Instance.AlwaysFalse));
            }
            return result;
        }

        [System.Serializable]
        internal sealed class PredicateCache
        {
            public static System.Predicate<object> CachedPredicate;
            /// <summary>
            /// The only instance, used as the target object for the AlwaysFalse delegate.
            /// </summary>
            public static readonly PredicateCache Instance = new PredicateCache();

            internal bool AlwaysFalse(object value) => false;
        }
    }
}

[Label]
internal sealed partial class SerializerSettings : ImageOptionsBase2, IRenderSettings2
{
    /// <summary>
    /// InitializeDefaults runs after base(options), so its key-by-key assignments replace any value
    /// already stored under those keys.
    /// </summary>
    public SerializerSettings(System.Collections.Generic.Dictionary<string, object> options) : base(options)
    {
        InitializeDefaults();
    }

    /// <summary>
    /// Passing true leaves these keys unset by this class; false fills in the same defaults as the
    /// other constructor.
    /// </summary>
    public SerializerSettings(bool skipDefaults)
    {
        if (!skipDefaults)
        {
            InitializeDefaults();
        }
    }

    /// <summary>
    /// Writes 21 keys, each with a fixed default; the setters below write most of the same keys, so
    /// a default here and its setter must use the same StringTable id.
    /// </summary>
    private void InitializeDefaults()
    {
        GetExtraOptions()[StringTable.GetString(1522739646)] = 0;
        GetExtraOptions()[StringTable.GetString(1522739626)] = 0.0;
        GetExtraOptions()[StringTable.GetString(1522739584)] = 0.0;
        GetExtraOptions()[StringTable.GetString(1522739314)] = 0.0;
        GetExtraOptions()[StringTable.GetString(1522739298)] = 0.0;
        GetExtraOptions()[StringTable.GetString(1522739292)] = 0.0;
        GetExtraOptions()[StringTable.GetString(1522739279)] = true;
        GetExtraOptions()[StringTable.GetString(1522739259)] = 6;
        GetExtraOptions()[StringTable.GetString(1522739218)] = 2;
        GetExtraOptions()[StringTable.GetString(1522739202)] = 2;
        GetExtraOptions()[StringTable.GetString(1522739453)] = 8;
        GetExtraOptions()[StringTable.GetString(1522739412)] = 36.0;
        // The list defaults are List<object> holding three doubles each, not typed double lists.
        GetExtraOptions()[StringTable.GetString(1522739417)] = new System.Collections.Generic.List<object> { 0.8, 1.0, 1.33 };
        GetExtraOptions()[StringTable.GetString(1522739403)] = new System.Collections.Generic.List<object> { 0.0, 0.0, 0.0 };
        GetExtraOptions()[StringTable.GetString(1522739367)] = new System.Collections.Generic.List<object> { 1.0, 1.0, 1.0 };
        GetExtraOptions()[StringTable.GetString(1522739344)] = 1.2;
        GetExtraOptions()[StringTable.GetString(1522739330)] = 0;
        GetExtraOptions()[StringTable.GetString(1522740092)] = false;
        GetExtraOptions()[StringTable.GetString(1522740066)] = false;
        GetExtraOptions()[StringTable.GetString(1522740061)] = 0;
        GetExtraOptions()[StringTable.GetString(1522740046)] = false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetQuality(int value)
    {
        SetOption(StringTable.GetString(1522739646), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetScale(double value)
    {
        SetOption(StringTable.GetString(1522739626), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOffset(double value)
    {
        SetOption(StringTable.GetString(1522739584), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTolerance(double value)
    {
        SetOption(StringTable.GetString(1522739314), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOpacity(double value)
    {
        SetOption(StringTable.GetString(1522739298), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetGamma(double value)
    {
        SetOption(StringTable.GetString(1522739292), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetEnabledFlag(bool value)
    {
        SetOption(StringTable.GetString(1522739279), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetThreshold(int value)
    {
        SetOption(StringTable.GetString(1522739259), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetColumns(int value)
    {
        SetOption(StringTable.GetString(1522739218), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetRows(int value)
    {
        SetOption(StringTable.GetString(1522739202), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetDepth(int value)
    {
        SetOption(StringTable.GetString(1522739453), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetWeight(double value)
    {
        SetOption(StringTable.GetString(1522739412), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetRatio(double value)
    {
        SetOption(StringTable.GetString(1522739344), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetPosition(ClipState value)
    {
        // The enum is stored as an int, so the stored type matches the int 0 written as its
        // default.
        SetOption(StringTable.GetString(1522739330), (int)value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetVisible(bool value)
    {
        SetOption(StringTable.GetString(1522740092), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetLocked(bool value)
    {
        SetOption(StringTable.GetString(1522740066), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetIndex(int value)
    {
        SetOption(StringTable.GetString(1522740061), value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetDirty(bool value)
    {
        SetOption(StringTable.GetString(1522740046), value);
    }

    /// <summary>
    /// Each value is read from other through its getter and written through the matching setter, so
    /// every key ends up set whatever this instance held before.
    /// </summary>
    public void CopyFrom(IRenderSettings2 other)
    {
        SetPosition(other.GetPosition());
        SetEnabledFlag(other.IsEnabledFlag());
        SetRatio(other.GetRatio());
        SetLocked(other.IsLocked());
        SetDepth(other.GetDepth());
        SetDirty(other.IsDirty());
        SetScale(other.GetScale());
        SetSamples(other.GetSamples());
        SetVisible(other.IsVisible());
        SetThreshold(other.GetThreshold());
        SetOpacity(other.GetOpacity());
        SetGamma(other.GetGamma());
        SetOffset(other.GetOffset());
        SetTolerance(other.GetTolerance());
        SetIndex(other.GetIndex());
        SetQuality(other.GetQuality());
        SetColumns(other.GetColumns());
        SetRows(other.GetRows());
        SetValues(other.GetValues());
        SetWeight(other.GetWeight());
        SetBounds(other.GetBounds());
    }

    public bool IsEqualTo(IRenderSettings2 other)
    {
        // Equality is decided by StyleComparisonHelper.AreStylesEqual, not by this class.
        return StyleComparisonHelper.AreStylesEqual(this, other);
    }
}

internal sealed class ItemRegistry<TItem> : PropertyContainer
{
    /// <summary>
    /// Null until SetItems or the binding's setter assigns a list.
    /// </summary>
    private System.Collections.Generic.List<ValueHolder4<TItem>> items;

    public ItemRegistry()
    {
        // The binding gives the container a getter lambda, a setter, the expected list type and
        // two name strings, so a value can be read or written through the entries without these
        // methods being called directly.
        entries.Add(new ActionBinding(
            new ValueFactory<object>(() => GetItems()),
            SetItemsFromValue,
            typeof(System.Collections.Generic.List<ValueHolder4<TItem>>),
            new string[] { StringTable.GetString(1522738003), StringTable.GetString(1522932355) }));
    }

    public System.Collections.Generic.List<ValueHolder4<TItem>> GetItems()
    {
        return items;
    }

    public void SetItems(System.Collections.Generic.List<ValueHolder4<TItem>> value)
    {
        items = value;
    }

    private void SetItemsFromValue(object value)
    {
        // A null value passes the cast and clears the list; a value of any other type throws
        // InvalidCastException.
        SetItems((System.Collections.Generic.List<ValueHolder4<TItem>>)value);
    }
}
