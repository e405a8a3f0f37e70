/*
 * Holds serializer settings, mostly as nullable fields, so an option left unset can be told apart
 * from one set to its default value. When a field is null, getters fall back to a default. Most
 * enum options fall back to their zero value and the date conversion and parse options to
 * RoundTrip and DateTime. The culture falls back to the invariant culture, the streaming context
 * to DefaultContext, the label to a string-table text and the maximum length to 64. Binder and
 * context are stored indirectly, as an adapter and a factory, and their getters unwrap them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;

internal sealed class TypeRegistry2
{
    /// <summary>
    /// Never assigned, so it keeps the default StreamingContext value returned when no context was
    /// set.
    /// </summary>
    internal static readonly StreamingContext DefaultContext;
    internal static readonly CultureInfo DefaultCulture = CultureInfo.InvariantCulture;

    /// <summary>
    /// These fields are internal and can be written directly, bypassing the setters; for MaxLength
    /// that also skips the MaxLengthSet flag and the range check.
    /// </summary>
    internal ContainerKind? PrimaryOption;
    internal DateFormatStyle? SecondaryOption;
    internal DateConversion? TertiaryOption;
    internal DateParseMode? QuaternaryOption;
    internal FloatFormatMode? QuinaryOption;
    internal FloatParseMode? SenaryOption;
    internal EscapeMode? SeptenaryOption;
    internal CultureInfo currentCulture;
    internal bool? FlagOption;
    internal int? MaxLength;
    /// <summary>
    /// Separates 'never set' from 'set to null': unset reads as 64, while SetMaxLength(null) reads
    /// back as null.
    /// </summary>
    internal bool MaxLengthSet;
    internal string LabelValue;
    /// <summary>
    /// Set by the Label setter even when null is assigned; the getter then still falls back to the
    /// string-table label.
    /// </summary>
    internal bool nameAssigned;
    internal TypeNameStyle? FormatterStyle;
    internal Strategy? ArrayKind;
    internal CollectionKind? ReferenceMode;
    internal ImageCategory? TypeFilter;
    internal LayoutKind2? ValueMode;
    internal ModeKind? AssemblyStyleMode;
    internal Direction? ObjectMode;
    internal StreamingContext? StreamingOptions;
    internal MetadataMode? ConfigLevel;
    internal LayoutKind? TraversalMode;
    internal ConstructionMode? ResolutionMode;

    private IList<JsonConverterBase> items;
    private ITypeResolver surrogateSelector;
    private IEqualityComparer equalityComparer;
    private Supplier<IPropertyAccessor> contextFactory;
    private ILogger converter;
    private ITypeBinder binderAdapter;
    private EventHandler<PayloadEventArgs2> errorReported;

    [DebuggerStepThrough]
    public TypeRegistry2()
    {
        // Starts with an empty converter list; every other setting is null until assigned.
        Items = new List<JsonConverterBase>();
    }

    public Direction GetObjectMode()
    {
        return ObjectMode.GetValueOrDefault();
    }

    /// <summary>
    /// The SetOption overloads share one name, and the argument's enum type decides which field
    /// each one writes.
    /// </summary>
    public void SetOption(Direction value)
    {
        ObjectMode = value;
    }

    public ModeKind GetAssemblyStyleMode()
    {
        return AssemblyStyleMode.GetValueOrDefault();
    }

    public void SetOption(ModeKind value)
    {
        AssemblyStyleMode = value;
    }

    public LayoutKind2 GetValueMode()
    {
        return ValueMode.GetValueOrDefault();
    }

    public void SetOption(LayoutKind2 value)
    {
        ValueMode = value;
    }

    public ImageCategory GetTypeFilter()
    {
        return TypeFilter.GetValueOrDefault();
    }

    public void SetOption(ImageCategory value)
    {
        TypeFilter = value;
    }

    public Strategy GetArrayKind()
    {
        return ArrayKind.GetValueOrDefault();
    }

    public void SetOption(Strategy value)
    {
        ArrayKind = value;
    }

    public IList<JsonConverterBase> Items
    {
        get { return items; }
        set { items = value; }
    }

    public CollectionKind GetReferenceMode()
    {
        return ReferenceMode.GetValueOrDefault();
    }

    public void SetOption(CollectionKind value)
    {
        ReferenceMode = value;
    }

    public LayoutKind GetTraversalMode()
    {
        return TraversalMode.GetValueOrDefault();
    }

    public void SetOption(LayoutKind value)
    {
        TraversalMode = value;
    }

    public ConstructionMode GetResolutionMode()
    {
        return ResolutionMode.GetValueOrDefault();
    }

    public void SetOption(ConstructionMode value)
    {
        ResolutionMode = value;
    }

    /// <summary>
    /// FormatterAssemblyStyle values are cast by number to and from TypeNameStyle and kept in
    /// FormatterStyle, so both getters read one stored value.
    /// </summary>
    public FormatterAssemblyStyle GetFormatterAssemblyStyle()
    {
        return (FormatterAssemblyStyle)GetFormatterStyle();
    }

    public void SetOption(FormatterAssemblyStyle value)
    {
        SetOption((TypeNameStyle)value);
    }

    public TypeNameStyle GetFormatterStyle()
    {
        return FormatterStyle.GetValueOrDefault();
    }

    public void SetOption(TypeNameStyle value)
    {
        FormatterStyle = value;
    }

    public MetadataMode GetConfigLevel()
    {
        return ConfigLevel.GetValueOrDefault();
    }

    public void SetOption(MetadataMode value)
    {
        ConfigLevel = value;
    }

    public ITypeResolver GetSurrogateSelector()
    {
        return surrogateSelector;
    }

    public void SetSurrogateSelector(ITypeResolver value)
    {
        surrogateSelector = value;
    }

    public IEqualityComparer GetEqualityComparer()
    {
        return equalityComparer;
    }

    public void SetEqualityComparer(IEqualityComparer value)
    {
        equalityComparer = value;
    }

    public IPropertyAccessor GetContext()
    {
        Supplier<IPropertyAccessor> factory = GetContextFactory();
        // The factory runs on each call, so a custom factory can hand back a new context every
        // time; with no factory set the result is null.
        return factory != null ? factory.Invoke() : null;
    }

    public void SetContext(IPropertyAccessor value)
    {
        // Captures the given instance in a lambda that returns it on every call; null clears the
        // factory.
        SetContextFactory(value != null ? new Supplier<IPropertyAccessor>(() => value) : null);
    }

    public Supplier<IPropertyAccessor> GetContextFactory()
    {
        return contextFactory;
    }

    public void SetContextFactory(Supplier<IPropertyAccessor> value)
    {
        contextFactory = value;
    }

    public ILogger GetConverter()
    {
        return converter;
    }

    public void SetConverter(ILogger value)
    {
        converter = value;
    }

    public SerializationBinder GetBinder()
    {
        // No adapter gives null, and an adapter made by SetBinder gives its wrapped binder back.
        // Any other ITypeBinder set through SetBinderAdapter throws InvalidOperationException.
        if (GetBinderAdapter() == null)
        {
            return null;
        }
        SerializationBinderAdapter adapter = GetBinderAdapter() as SerializationBinderAdapter;
        if (adapter != null)
        {
            return adapter.Binder;
        }
        throw new InvalidOperationException(StringTable.DecodeString(2109228769));
    }

    public void SetBinder(SerializationBinder value)
    {
        // Null removes the adapter rather than wrapping null.
        SetBinderAdapter(value == null ? null : new SerializationBinderAdapter(value));
    }

    public ITypeBinder GetBinderAdapter()
    {
        return binderAdapter;
    }

    public void SetBinderAdapter(ITypeBinder value)
    {
        binderAdapter = value;
    }

    public EventHandler<PayloadEventArgs2> ErrorReported
    {
        get { return errorReported; }
        set { errorReported = value; }
    }

    public StreamingContext GetStreamingContext()
    {
        return StreamingOptions ?? DefaultContext;
    }

    public void SetStreamingContext(StreamingContext value)
    {
        StreamingOptions = value;
    }

    public string Label
    {
        // The fallback text is only returned, never stored, so LabelValue stays null.
        get { return LabelValue ?? StringTable.DecodeString(2109239298); }
        set
        {
            LabelValue = value;
            nameAssigned = true;
        }
    }

    public int? GetMaxLength()
    {
        if (!MaxLengthSet)
        {
            return 64;
        }
        return MaxLength;
    }

    public void SetMaxLength(int? value)
    {
        // The lifted comparison is false for null, so null is accepted and stored; zero or a
        // negative number throws ArgumentException, e.g. SetMaxLength(0).
        if (value <= 0)
        {
            throw new ArgumentException(StringTable.DecodeString(2109227844), StringTable.DecodeString(2109228349));
        }
        MaxLength = value;
        MaxLengthSet = true;
    }

    public ContainerKind GetPrimaryOption()
    {
        return PrimaryOption.GetValueOrDefault();
    }

    public void SetPrimaryOption(ContainerKind value)
    {
        PrimaryOption = value;
    }

    public DateFormatStyle GetSecondaryOption()
    {
        return SecondaryOption.GetValueOrDefault();
    }

    public void SetSecondaryOption(DateFormatStyle value)
    {
        SecondaryOption = value;
    }

    public DateConversion GetTertiaryOption()
    {
        return TertiaryOption ?? DateConversion.RoundTrip;
    }

    public void SetTertiaryOption(DateConversion value)
    {
        TertiaryOption = value;
    }

    public DateParseMode GetQuaternaryOption()
    {
        return QuaternaryOption ?? DateParseMode.DateTime;
    }

    public void SetQuaternaryOption(DateParseMode value)
    {
        QuaternaryOption = value;
    }

    public FloatFormatMode GetQuinaryOption()
    {
        return QuinaryOption.GetValueOrDefault();
    }

    public void SetQuinaryOption(FloatFormatMode value)
    {
        QuinaryOption = value;
    }

    public FloatParseMode GetSenaryOption()
    {
        return SenaryOption.GetValueOrDefault();
    }

    public void SetSenaryOption(FloatParseMode value)
    {
        SenaryOption = value;
    }

    public EscapeMode GetSeptenaryOption()
    {
        return SeptenaryOption.GetValueOrDefault();
    }

    public void SetSeptenaryOption(EscapeMode value)
    {
        SeptenaryOption = value;
    }

    public CultureInfo CurrentCulture
    {
        // Assigning null restores the invariant-culture fallback.
        get { return currentCulture ?? DefaultCulture; }
        set { currentCulture = value; }
    }

    public bool GetFlagOption()
    {
        return FlagOption.GetValueOrDefault();
    }

    public void SetFlagOption(bool value)
    {
        FlagOption = value;
    }
}
