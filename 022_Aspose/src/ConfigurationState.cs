/*
 * Holds the settings for one named entry as getter and setter method pairs, plus a default value
 * that is worked out on demand. The SourcePath setter also recomputes IsRelative, and WriteTo
 * reads that flag to choose how the name is written as a JSON property name. CachedValue,
 * ResolvedValue and CachedType share cachedValue, HasCachedValue and isResolved. A value set
 * explicitly takes precedence; otherwise ResolvedValue stores the default for CachedType once, and
 * changing CachedType makes it compute the default again. ActiveFormat reads and writes the same
 * field as FormatInfo.
 */
using System;

internal sealed class ConfigurationState
{
    #region Fields

    /// <summary>
    /// Nullable store behind Anchor. HasAnchor reports whether it holds a value, and Anchor returns
    /// default(AnchorPoint) while it is empty.
    /// </summary>
    internal AnchorPoint? AnchorBox;
    /// <summary>
    /// Set to true by the CachedValue setter, even when the value given is null. This separates an
    /// explicit null from no value at all.
    /// </summary>
    internal bool HasCachedValue;
    private object cachedValue;
    /// <summary>
    /// True once ResolvedValue has stored the default for the current cachedType in cachedValue.
    /// The CachedType setter clears it when the type changes.
    /// </summary>
    private bool isResolved;
    private string sourcePath;
    internal bool IsRelative;
    private Type cachedType;
    private TypeMetadata transform;
    private Type sourceType;
    private Int32? ordinal;
    private string alias;
    private IKeyValueStore tagFilter;
    private IAttributeProvider encoderOptions;
    private JsonConverterBase formatInfo;
    private bool isReadOnly;
    private bool isHidden;
    private bool isCompressed;
    private bool isVisible;
    private bool? optionalFlag;
    private ImageCategory? mode;
    private Strategy? kind;
    private Direction? scope;
    private LayoutKind2? layout;
    private LayoutKind? level;
    private Predicate<object> itemFilter;
    private Predicate<object> itemMatcher;
    private Predicate<object> itemValidator;
    private PairAction<object, object> itemConverter;
    private JsonConverterBase secondaryFormat;
    private bool? fallbackFlag;
    private LayoutKind? fallbackLevel;
    private Direction? fallbackScope;

    #endregion
    #region Ctors
    public ConfigurationState()
    {
    }
    #endregion
    #region Properties
    internal TypeMetadata Transform()
    {
        return this.transform;
    }
    internal void Transform(TypeMetadata val)
    {
        this.transform = val;
    }

    public string SourcePath()
    {
        return this.sourcePath;
    }
    public void SourcePath(string val)
    {
        this.sourcePath = val;
        // IsRelative becomes true when NeedsEscaping reports false for the new path under
        // DefaultEscapeFlags. Because sourcePath is only assigned here, the flag always matches
        // the current path.
        this.IsRelative = !JsonTextWriter.NeedsEscaping(this.sourcePath, JsonTextWriter.DefaultEscapeFlags);
    }

    public Type SourceType()
    {
        return this.sourceType;
    }
    public void SourceType(Type val)
    {
        this.sourceType = val;
    }

    public Int32? Ordinal()
    {
        return this.ordinal;
    }
    public void Ordinal(Int32? val)
    {
        this.ordinal = val;
    }

    public string Alias()
    {
        return this.alias;
    }
    public void Alias(string val)
    {
        this.alias = val;
    }

    public IKeyValueStore TagFilter()
    {
        return this.tagFilter;
    }
    public void TagFilter(IKeyValueStore val)
    {
        this.tagFilter = val;
    }

    public IAttributeProvider EncoderOptions()
    {
        return this.encoderOptions;
    }
    public void EncoderOptions(IAttributeProvider val)
    {
        this.encoderOptions = val;
    }

    public Type CachedType()
    {
        return this.cachedType;
    }
    public void CachedType(Type val)
    {
        // Assigning the same type again keeps the default already resolved. Only a different type
        // forces ResolvedValue to recompute it.
        if (this.cachedType != val)
        {
            this.cachedType = val;
            this.isResolved = false;
        }
    }

    public JsonConverterBase FormatInfo()
    {
        return this.formatInfo;
    }
    public void FormatInfo(JsonConverterBase val)
    {
        this.formatInfo = val;
    }

    public JsonConverterBase ActiveFormat()
    {
        return this.FormatInfo();
    }
    public void ActiveFormat(JsonConverterBase val)
    {
        this.FormatInfo(val);
    }

    public bool IsReadOnly()
    {
        return this.isReadOnly;
    }
    public void IsReadOnly(bool val)
    {
        this.isReadOnly = val;
    }

    public bool IsHidden()
    {
        return this.isHidden;
    }
    public void IsHidden(bool val)
    {
        this.isHidden = val;
    }

    public bool IsCompressed()
    {
        return this.isCompressed;
    }
    public void IsCompressed(bool val)
    {
        this.isCompressed = val;
    }

    public bool IsVisible()
    {
        return this.isVisible;
    }
    public void IsVisible(bool val)
    {
        this.isVisible = val;
    }

    public Object CachedValue()
    {
        // ResolvedValue may already have placed a default in cachedValue. This getter still
        // returns null until a value is set explicitly.
        if (!this.HasCachedValue)
        {
            return null;
        }
        return this.cachedValue;
    }
    public void CachedValue(Object val)
    {
        this.HasCachedValue = true;
        this.cachedValue = val;
    }

    internal Object ResolvedValue()
    {
        // Without a CachedType this returns null, even if a value was set through CachedValue.
        if (this.cachedType == null)
        {
            return null;
        }
        // Example: after CachedType(typeof(int)) with no explicit value, the first call stores
        // GetDefaultValue(typeof(int)) and later calls reuse it. A later
        // CachedType(typeof(string)) clears isResolved, so the next call stores the default for
        // string.
        if (!this.HasCachedValue && !this.isResolved)
        {
            this.cachedValue = NullableHelper.GetDefaultValue(this.cachedType);
            this.isResolved = true;
        }
        return this.cachedValue;
    }

    public AnchorPoint Anchor()
    {
        // Returns default(AnchorPoint) when no anchor has been set. Callers that must tell the two
        // cases apart should check HasAnchor.
        return this.AnchorBox.GetValueOrDefault();
    }
    public void Anchor(AnchorPoint val)
    {
        this.AnchorBox = val;
    }

    public bool HasAnchor()
    {
        return this.AnchorBox.HasValue;
    }

    public bool? OptionalFlag()
    {
        return this.optionalFlag;
    }
    public void OptionalFlag(bool? val)
    {
        this.optionalFlag = val;
    }

    public ImageCategory? Mode()
    {
        return this.mode;
    }
    public void Mode(ImageCategory? val)
    {
        this.mode = val;
    }

    public Strategy? Kind()
    {
        return this.kind;
    }
    public void Kind(Strategy? val)
    {
        this.kind = val;
    }

    public Direction? Scope()
    {
        return this.scope;
    }
    public void Scope(Direction? val)
    {
        this.scope = val;
    }

    public LayoutKind2? Layout()
    {
        return this.layout;
    }
    public void Layout(LayoutKind2? val)
    {
        this.layout = val;
    }

    public LayoutKind? Level()
    {
        return this.level;
    }
    public void Level(LayoutKind? val)
    {
        this.level = val;
    }

    public Predicate<object> ItemFilter
    {
        get { return this.itemFilter; }
        set { this.itemFilter = value; }
    }

    public Predicate<object> ItemMatcher
    {
        get { return this.itemMatcher; }
        set { this.itemMatcher = value; }
    }

    public Predicate<object> ItemValidator
    {
        get { return this.itemValidator; }
        set { this.itemValidator = value; }
    }

    public PairAction<object, object> ItemConverter
    {
        get { return this.itemConverter; }
        set { this.itemConverter = value; }
    }

    public override string ToString()
    {
        // A null path gives an empty string, so ToString never returns null.
        return this.SourcePath() ?? string.Empty;
    }

    public JsonConverterBase SecondaryFormat()
    {
        return this.secondaryFormat;
    }
    public void SecondaryFormat(JsonConverterBase val)
    {
        this.secondaryFormat = val;
    }

    public bool? FallbackFlag()
    {
        return this.fallbackFlag;
    }
    public void FallbackFlag(bool? val)
    {
        this.fallbackFlag = val;
    }

    public LayoutKind? FallbackLevel()
    {
        return this.fallbackLevel;
    }
    public void FallbackLevel(LayoutKind? val)
    {
        this.fallbackLevel = val;
    }

    public Direction? FallbackScope()
    {
        return this.fallbackScope;
    }
    public void FallbackScope(Direction? val)
    {
        this.fallbackScope = val;
    }

    #endregion

    internal void WriteTo(JsonWriter writer)
    {
        string name = this.SourcePath();
        // When IsRelative is set, the path was judged not to need escaping, and the overload
        // taking false as its second argument is used. Otherwise the one-argument overload is
        // called.
        if (this.IsRelative)
        {
            writer.WritePropertyName(name, false);
            return;
        }
        writer.WritePropertyName(name);
    }
}
