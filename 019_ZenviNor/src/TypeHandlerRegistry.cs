/*
 * Keeps one process-wide table that maps value types to the converter instance handling them, and
 * hands callers that converter typed as IEnumParser<T>. The table is built lazily on the first
 * request for any type. The converters are then created in one pass under a lock and are shared by
 * all later callers. After that build, every lookup only reads the dictionary.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A Converters
/// </summary>
static class TypeHandlerRegistry
{
    /// <summary>
    /// A _converters
    /// </summary>
    static Dictionary<System.Type, ISerializer> handlers;

    /// <summary>
    /// A _threadLocker
    /// </summary>
    static readonly object syncRoot = new object();

    /// <summary>
    /// The Get
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns>The <see cref="IEnumParser{T}"/></returns>
    internal static IEnumParser<T> GetHandler<T>()
        where T : struct
    {
        // The key is the exact Type object of T. A derived or implementing type, or a type with
        // the same name from elsewhere, does not match.
        System.Type t = typeof(T);
        // The dictionary indexer throws KeyNotFoundException when T was never registered, so
        // callers get an exception rather than null. The cast through object throws
        // InvalidCastException if the registered converter does not implement IEnumParser<T> for
        // that same T.
        return (IEnumParser<T>)((object)GetHandlers()[t]);
    }

    /// <summary>
    /// The Initialize
    /// </summary>
    /// <returns>The <see cref="Dictionary{Type, ISerializer}"/></returns>
    static Dictionary<System.Type, ISerializer> GetHandlers()
    {
        // The check outside the lock lets every call after initialisation skip locking and go
        // straight to the finished table.
        if (handlers == null)
        {
            // syncRoot is private and used only here, so at most one thread builds the table at a
            // time.
            lock (syncRoot)
            {
                // The second check is needed because a thread that waited for the lock may find
                // that another thread has already built the table. Without it, the table would be
                // rebuilt and every converter created again.
                if (handlers == null)
                {
                    // The capacity of 1 is only a starting size. The dictionary grows as entries
                    // are added, and no limit applies to the table.
                    Dictionary<System.Type, ISerializer> dict = new Dictionary<System.Type, ISerializer>(1);
                    // Add throws ArgumentException on a repeated key, so each type can be
                    // registered only once. If a converter constructor throws, handlers stays
                    // null, the exception leaves the lock, and the next call tries the whole build
                    // again.
                    dict.Add(typeof(RequestInfo), new GilConverter());
                    dict.Add(typeof(ValueTypeKind), new ValueTypeConverter());
                    dict.Add(typeof(SwitchState2), new VutConverter());
                    dict.Add(typeof(ModeKind), new ModeNameMapper());
                    dict.Add(typeof(ToggleKind), new ToggleNameConverter());
                    dict.Add(typeof(ShapeKind2), new ValueNameConverter2());
                    dict.Add(typeof(BoolValue), new BoolStringConverter());
                    dict.Add(typeof(EnumTextKind), new EnumTextConverter());
                    dict.Add(typeof(GradientDirection), new GradientDirectionConverter());
                    dict.Add(typeof(ToggleTextKind), new ToggleTextConverter());
                    dict.Add(typeof(VpvKind), new VpvConverter());
                    dict.Add(typeof(ModeKind4), new ModeNameConverter2());
                    dict.Add(typeof(Toggle), new ToggleOptionHandler());
                    dict.Add(typeof(Mode8), new ModeConverter2());
                    dict.Add(typeof(ConversionMode3), new ModeConverter8());
                    // The key can be any Type, including an interface. GetHandler still reaches
                    // only types that satisfy its struct constraint.
                    dict.Add(typeof(ITypeRule), new EnumNameConverter5());
                    dict.Add(typeof(ToggleState2), new ToggleStateConverter2());
                    dict.Add(typeof(BryKind), new BryNameConverter());
                    dict.Add(typeof(ColorMode5), new EnumNameConverter4());
                    dict.Add(typeof(XruKind), new XruStringConverter());
                    dict.Add(typeof(CssUnit), new CssUnitText());
                    dict.Add(typeof(ValueKind4), new ValueKindConverter2());
                    dict.Add(typeof(Binding4), new StyleKeywordConverter());
                    dict.Add(typeof(EntityTypeCode2), new FormatNameConverter());
                    dict.Add(typeof(ResultSink), new ZroStringConverter());
                    dict.Add(typeof(BooleanKind), new BooleanConverter());
                    dict.Add(typeof(StringEnumKind), new StringEnumConverter());
                    dict.Add(typeof(DrawMode), new ModeNameConverter());
                    dict.Add(typeof(DrawTypeKind), new DrawTypeConverter());
                    dict.Add(typeof(FileFormat2), new FormatConverter());
                    dict.Add(typeof(ModeKind2), new ModeConverter12());
                    dict.Add(typeof(DataKind4), new DataKindText());
                    dict.Add(typeof(ConverterKind2), new ModeConverter10());
                    dict.Add(typeof(AlgorithmKind), new AlgorithmNameConverter());
                    dict.Add(typeof(EnumKind2), new EnumNameConverter2());
                    dict.Add(typeof(ContainerNode), new ModeNameConverter5());
                    // A nested type has its own Type object, so it does not clash with any other
                    // type named SortOrder.
                    dict.Add(typeof(DeclarationHeader.SortOrder), new ObdStringConverter());
                    dict.Add(typeof(UnitKind2), new UnitStringConverter());
                    dict.Add(typeof(Mode2), new ToggleNameParser());
                    dict.Add(typeof(StateKind2), new StateKindConverter());
                    dict.Add(typeof(LengthUnit3), new UnitTypeConverter());
                    dict.Add(typeof(Catalog), new EnumStringConverter2());
                    dict.Add(typeof(MetricsData), new FunctionKindConverter());
                    dict.Add(typeof(Mode7), new ModeConverter7());
                    dict.Add(typeof(ConverterMode), new ConverterModeConverter());
                    dict.Add(typeof(PseudoClassKind), new PseudoClassConverter());
                    dict.Add(typeof(DisplayMode2), new ModeConverter9());
                    dict.Add(typeof(Mode9), new ModeConverter());
                    dict.Add(typeof(Bound), new ModeNameCodec());
                    dict.Add(typeof(Category), new OakTextConverter());
                    dict.Add(typeof(ValueKind10), new ValueKind10Converter());
                    dict.Add(typeof(Flag), new FlagTextConverter2());
                    dict.Add(typeof(JobKind), new JobKindConverter());
                    dict.Add(typeof(NamedKind3), new KindNameConverter2());
                    dict.Add(typeof(ObjectKind2), new KindNameConverter3());
                    dict.Add(typeof(NamedKind4), new KindNameConverter());
                    dict.Add(typeof(TextKind2), new KindTextConverter());
                    dict.Add(typeof(MethodKind), new MethodCodec());
                    dict.Add(typeof(Mode3), new ModeConverter6());
                    dict.Add(typeof(DetailLevel), new DetailNameCodec());
                    dict.Add(typeof(ValueKind), new EnumValueConverter2());
                    dict.Add(typeof(DisplayKind), new EnumNameConverter3());
                    dict.Add(typeof(NylKind), new NylTextConverter());
                    dict.Add(typeof(ValueKind11), new ValueKind11Converter());
                    dict.Add(typeof(NraKind), new NraConverter());
                    dict.Add(typeof(OptionKind), new OptionKindConverter());
                    dict.Add(typeof(OptionEnum), new OptionEnumConverter());
                    dict.Add(typeof(AdauKind), new AdauNameConverter());
                    dict.Add(typeof(SwitchState), new SwitchStateConverter());
                    dict.Add(typeof(ConversionMode2), new ActeStringConverter());
                    dict.Add(typeof(ModeKind5), new ModeNameCodec2());
                    // Each converter is created once here and the same instance goes to every
                    // caller for the life of the process. Any state a converter keeps is therefore
                    // shared between callers and threads.
                    dict.Add(typeof(TextMode), new ConverterBase());
                    dict.Add(typeof(Codec), new EnumNameParser());
                    dict.Add(typeof(ConversionMode), new ModeConverter11());
                    dict.Add(typeof(DyzKind), new DyzNameConverter());
                    dict.Add(typeof(RenderMode4), new ToggleKindConverter());
                    dict.Add(typeof(ColorPalette2), new FlagConverter());
                    dict.Add(typeof(SampleKind), new SampleKindConverter());
                    dict.Add(typeof(PcfKind), new PcfNameConverter());
                    dict.Add(typeof(Choice), new ChoiceTextConverter());
                    dict.Add(typeof(StringMode), new ModeStringConverter());
                    dict.Add(typeof(OnOffSetting), new TwoStateEnumConverter());
                    dict.Add(typeof(NamedMode6), new ModeNameConverter6());
                    dict.Add(typeof(ValueKind3), new ValueConverter6());
                    dict.Add(typeof(NamedMode7), new ModeNameConverter7());
                    dict.Add(typeof(EncodingKind2), new EncodingKindConverter());
                    dict.Add(typeof(NamedMode4), new ModeNameConverter4());
                    dict.Add(typeof(ChannelMode3), new DisplayModeConverter());
                    dict.Add(typeof(TextFormat2), new TextFormatConverter());
                    dict.Add(typeof(Kind), new KindConverter());
                    dict.Add(typeof(NameKind), new EnumStringConverter());
                    dict.Add(typeof(BibKind), new BibNameConverter());
                    dict.Add(typeof(StringValueKind), new ValueStringConverter());
                    dict.Add(typeof(Mode6), new ModeConverter13());
                    dict.Add(typeof(ToggleValue), new FlagConverter3());
                    dict.Add(typeof(SwitchMode), new AaglConverter());
                    dict.Add(typeof(ImageKind2), new KindNameCodec());
                    dict.Add(typeof(FormatKind), new FormatKindConverter());
                    dict.Add(typeof(XqlKind), new XqlConverter());
                    dict.Add(typeof(Flag2), new FlagConverter2());
                    dict.Add(typeof(Unit), new UnitNameCodec());
                    dict.Add(typeof(EntityReference), new DqpConverter());
                    dict.Add(typeof(ModeKind3), new ModeNameConverter3());
                    dict.Add(typeof(Source2), new Source2Converter());
                    dict.Add(typeof(StyleKind2), new StyleTextConverter());
                    dict.Add(typeof(StateKind), new StateNameCodec());
                    dict.Add(typeof(State), new StateConverter());
                    dict.Add(typeof(ConversionMode4), new ConversionModeConverter());
                    dict.Add(typeof(ColorModelKind), new ColorModelConverter());
                    dict.Add(typeof(NameKind2), new EnumNameConverter());
                    dict.Add(typeof(ItemTypeKind), new ItemTypeConverter());
                    dict.Add(typeof(ValueKind9), new ValueKindConverter());
                    dict.Add(typeof(ComponentKind3), new ComponentKindConverter());
                    dict.Add(typeof(PenMode), new PenModeNameConverter());
                    dict.Add(typeof(Mode5), new ModeConverter4());
                    dict.Add(typeof(ItemKind3), new KindNameCodec2());
                    dict.Add(typeof(ShapeKind), new KindTextConverter2());
                    // New mappings are added as another line inside this block, before handlers is
                    // assigned, so they become part of the same one-time build.
                    dict.Add(typeof(EscapedTextDecoder.ShapeDescriptor), new ResultConverter());
                    dict.Add(typeof(ToggleState3), new ToggleStateConverter());
                    dict.Add(typeof(ValueKind6), new TvpNameCodec());
                    dict.Add(typeof(WrapMode3), new WrapModeConverter());
                    dict.Add(typeof(EnumMode), new ModeEnumConverter());
                    dict.Add(typeof(Mode4), new ModeConverter5());
                    dict.Add(typeof(ConverterKind), new ConverterKindConverter());
                    dict.Add(typeof(OwnerHandle), new EnumNameMapper());
                    dict.Add(typeof(ShadowMode), new ShadowModeConverter());
                    dict.Add(typeof(NamedValueKind), new ValueNameConverter());
                    // The field is set only after every entry has been added. If it were assigned
                    // earlier, the unlocked check at the top could let another thread skip the
                    // lock and read a table that is still being filled.
                    handlers = dict;
                }
            }
        }
        // Every caller gets the same dictionary instance, which nothing in the type changes after
        // this build.
        return handlers;
    }
}
