/*
 * Builds a lookup, the first time the class is used, that maps each source file type to the
 * conversions declared for it and maps each declared conversion pair to a factory that constructs
 * the converter class handling it. The static constructor walks a fixed sequence of converter
 * classes. For each one it hands that class's static Conversions sequence and a constructor lambda
 * to RegisterConverters, which fills both dictionaries. After that the maps are only read. The
 * indexer and GetPossibleConversions expose the per-source PossibleConversions objects, and
 * FindConverter resolves a source type plus target format through PossibleConversions.FindPair to
 * a stored factory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using GalnoRas.Conversion;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Instances hold no fields of their own: the indexer and FindConverter read the static maps filled
/// by the static constructor, so every instance answers identically and creating one does no
/// registration work.
/// </summary>
internal sealed class ConverterRegistry2
{
    /// <summary>
    /// Lock target for the registration pass in the static constructor; no other member of this
    /// class locks on it.
    /// </summary>
    private static readonly object LockObject = new object();
    /// <summary>
    /// One PossibleConversions per source type, created when the first pair with that source is
    /// registered; it collects every registered pair for that source across all converter classes.
    /// </summary>
    private static readonly IDictionary<FileType, PossibleConversions> SourceFileTypeMap;
    /// <summary>
    /// Keyed by the exact pair a converter class declared; each entry records that class's Type and
    /// a factory producing a new instance for given settings. Keys are unique, because
    /// RegisterConverters uses Dictionary.Add, and they are compared with ConversionPair's own
    /// equality.
    /// </summary>
    private static readonly IDictionary<ConversionPair, (Type ConverterType, Func<ConverterSettings, ConversionPipeline3> ConverterFunc)> ConversionPairToConverterTypeMap;

    /// <summary>
    /// A source type that no converter declared yields PossibleConversions.Null instead of the
    /// KeyNotFoundException the bare dictionary indexer would throw, so FindConverter can treat an
    /// unknown source like any other.
    /// </summary>
    public PossibleConversions this[FileType sourceType] => SourceFileTypeMap.ContainsKey(sourceType) ? SourceFileTypeMap[sourceType] : PossibleConversions.Null;

    /// <summary>
    /// The runtime runs this once, before the first static access or instance creation. If
    /// registration throws, for instance on a repeated pair at Dictionary.Add, the exception
    /// surfaces as TypeInitializationException, and every later use of the class fails the same way
    /// for the rest of the process.
    /// </summary>
    static ConverterRegistry2()
    {
        // Both maps must exist before registration starts, since RegisterConverters writes into
        // them; as static readonly fields they can only be assigned here or in an initializer.
        SourceFileTypeMap = new Dictionary<FileType, PossibleConversions>();
        ConversionPairToConverterTypeMap = new Dictionary<ConversionPair, (Type ConverterType, Func<ConverterSettings, ConversionPipeline3> ConverterFunc)>();

        // The lock is held across the whole registration pass, so all converter classes are added
        // under a single acquisition.
        lock (LockObject)
        {
            // Every write to the two maps in this class happens inside this call; all later access
            // is read-only.
            RegisterConvertersForFileTypes();
        }
    }

    /// <summary>
    /// Calls run strictly in the order written, with each Part method expanded in place. That
    /// sequence fixes the order in which AddPair receives pairs for a given source. It also decides
    /// that, of two classes declaring an equal pair, the one registered later is where
    /// Dictionary.Add throws. To add a converter, insert a RegisterConverters call anywhere here.
    /// The class must meet the ConversionPipeline3 constraint, expose a static Conversions sequence
    /// and have a constructor taking ConverterSettings.
    /// </summary>
    private static void RegisterConvertersForFileTypes()
    {
        // The lambda captures nothing. Settings arrive only when a caller invokes the factory
        // returned by FindConverter, so each invocation builds a fresh instance with whatever
        // settings that caller passes.
        RegisterConverters<ConversionCatalog17>(ConversionCatalog17.Conversions, settings => new ConversionCatalog17(settings));
        RegisterConverters<CadConversionTable>(CadConversionTable.Conversions, settings => new CadConversionTable(settings));
        RegisterConverters<CadConverter>(CadConverter.Conversions, settings => new CadConverter(settings));
        RegisterConverters<DiagramConversionProvider2>(DiagramConversionProvider2.Conversions, settings => new DiagramConversionProvider2(settings));
        // From here, direct registrations and Part groups alternate, and the overall order remains
        // the textual order of these lines.
        RegisterConvertersPartOne();
        RegisterConvertersPartTwo();
        // Registered between parts two and three, so its pairs reach each source's
        // PossibleConversions after those of part two and before those of part three.
        RegisterConverters<ComicBookConverter>(ComicBookConverter.Conversions, settings => new ComicBookConverter(settings));
        RegisterConvertersPartThree();
        RegisterConvertersPartFour();
        RegisterConvertersPartFive();
        RegisterConvertersPartSix();
        // Same pattern: the class's static Conversions decides which pairs and source types it
        // contributes, and the constructor lambda decides how it is built later.
        RegisterConverters<FileTypeCatalog3>(FileTypeCatalog3.Conversions, settings => new FileTypeCatalog3(settings));
        RegisterConvertersPartSeven();
        // The three direct registrations here run after part seven and before part eight.
        RegisterConverters<ConversionRegistry4>(ConversionRegistry4.Conversions, settings => new ConversionRegistry4(settings));
        RegisterConverters<ConversionRules>(ConversionRules.Conversions, settings => new ConversionRules(settings));
        RegisterConverters<FontConverter>(FontConverter.Conversions, settings => new FontConverter(settings));
        RegisterConvertersPartEight();
        RegisterConvertersPartNine();
    }

    /// <summary>
    /// Registers seventeen converter classes in sequence. Each call reads that class's static
    /// Conversions when it executes, so a class whose Conversions is empty adds no entries at all.
    /// </summary>
    private static void RegisterConvertersPartOne()
    {
        // A pair repeated anywhere in the full sequence, including within one class's Conversions,
        // makes Dictionary.Add throw during type initialization.
        RegisterConverters<ExcelConverter>(ExcelConverter.Conversions, settings => new ExcelConverter(settings));
        RegisterConverters<FileTypeRegistry2>(FileTypeRegistry2.Conversions, settings => new FileTypeRegistry2(settings));
        RegisterConverters<ConversionFormats>(ConversionFormats.Conversions, settings => new ConversionFormats(settings));
        RegisterConverters<MarkdownConverter>(MarkdownConverter.Conversions, settings => new MarkdownConverter(settings));
        RegisterConverters<ConversionProvider5>(ConversionProvider5.Conversions, settings => new ConversionProvider5(settings));
        RegisterConverters<FileConversionRules2>(FileConversionRules2.Conversions, settings => new FileConversionRules2(settings));
        RegisterConverters<FileConversionRules>(FileConversionRules.Conversions, settings => new FileConversionRules(settings));
        RegisterConverters<ConversionRegistry10>(ConversionRegistry10.Conversions, settings => new ConversionRegistry10(settings));
        RegisterConverters<PageItemSource>(PageItemSource.Conversions, settings => new PageItemSource(settings));
        RegisterConverters<FileConversionRegistry>(FileConversionRegistry.Conversions, settings => new FileConversionRegistry(settings));
        RegisterConverters<ConversionRegistry7>(ConversionRegistry7.Conversions, settings => new ConversionRegistry7(settings));
        RegisterConverters<DocumentConverter4>(DocumentConverter4.Conversions, settings => new DocumentConverter4(settings));
        RegisterConverters<FileConversionCatalog2>(FileConversionCatalog2.Conversions, settings => new FileConversionCatalog2(settings));
        RegisterConverters<ParagraphSource>(ParagraphSource.Conversions, settings => new ParagraphSource(settings));
        RegisterConverters<WebFileConversions4>(WebFileConversions4.Conversions, settings => new WebFileConversions4(settings));
        RegisterConverters<ConversionRegistry13>(ConversionRegistry13.Conversions, settings => new ConversionRegistry13(settings));
        RegisterConverters<WebTargetSet>(WebTargetSet.Conversions, settings => new WebTargetSet(settings));
    }

    /// <summary>
    /// Registers two converter classes; it runs after part one and before the direct
    /// ComicBookConverter registration.
    /// </summary>
    private static void RegisterConvertersPartTwo()
    {
        RegisterConverters<EmailConversionSupport>(EmailConversionSupport.Conversions, settings => new EmailConversionSupport(settings));
        RegisterConverters<ConversionCatalog7>(ConversionCatalog7.Conversions, settings => new ConversionCatalog7(settings));
    }

    /// <summary>
    /// Registers seventeen converter classes, after ComicBookConverter and before part four.
    /// </summary>
    private static void RegisterConvertersPartThree()
    {
        RegisterConverters<ContentBlockProvider>(ContentBlockProvider.Conversions, settings => new ContentBlockProvider(settings));
        RegisterConverters<FileConversionRegistry2>(FileConversionRegistry2.Conversions, settings => new FileConversionRegistry2(settings));
        RegisterConverters<ConversionCatalog3>(ConversionCatalog3.Conversions, settings => new ConversionCatalog3(settings));
        RegisterConverters<EbookTargetProvider>(EbookTargetProvider.Conversions, settings => new EbookTargetProvider(settings));
        RegisterConverters<ConversionCatalog8>(ConversionCatalog8.Conversions, settings => new ConversionCatalog8(settings));
        RegisterConverters<XltxConverter>(XltxConverter.Conversions, settings => new XltxConverter(settings));
        RegisterConverters<FormatCatalog2>(FormatCatalog2.Conversions, settings => new FormatCatalog2(settings));
        RegisterConverters<WpdConverter>(WpdConverter.Conversions, settings => new WpdConverter(settings));
        RegisterConverters<StwConverter>(StwConverter.Conversions, settings => new StwConverter(settings));
        RegisterConverters<ConversionPipelines>(ConversionPipelines.Conversions, settings => new ConversionPipelines(settings));
        RegisterConverters<FormatProvider>(FormatProvider.Conversions, settings => new FormatProvider(settings));
        RegisterConverters<FileTypeCatalog2>(FileTypeCatalog2.Conversions, settings => new FileTypeCatalog2(settings));
        RegisterConverters<FileConversionProvider2>(FileConversionProvider2.Conversions, settings => new FileConversionProvider2(settings));
        RegisterConverters<PipelineStageProvider>(PipelineStageProvider.Conversions, settings => new PipelineStageProvider(settings));
        RegisterConverters<ConversionFileTypes5>(ConversionFileTypes5.Conversions, settings => new ConversionFileTypes5(settings));
        RegisterConverters<ConversionPipeline4>(ConversionPipeline4.Conversions, settings => new ConversionPipeline4(settings));
        RegisterConverters<ConversionCatalog2>(ConversionCatalog2.Conversions, settings => new ConversionCatalog2(settings));
    }

    /// <summary>
    /// Registers forty-nine converter classes, the largest group. Its pairs are added to each
    /// source's PossibleConversions after everything registered earlier in
    /// RegisterConvertersForFileTypes.
    /// </summary>
    private static void RegisterConvertersPartFour()
    {
        RegisterConverters<SupportedConversions2>(SupportedConversions2.Conversions, settings => new SupportedConversions2(settings));
        RegisterConverters<PageDescriptionConverter3>(PageDescriptionConverter3.Conversions, settings => new PageDescriptionConverter3(settings));
        RegisterConverters<FormatProviderBase>(FormatProviderBase.Conversions, settings => new FormatProviderBase(settings));
        RegisterConverters<ConversionRegistry15>(ConversionRegistry15.Conversions, settings => new ConversionRegistry15(settings));
        RegisterConverters<DiagramConversionProvider>(DiagramConversionProvider.Conversions, settings => new DiagramConversionProvider(settings));
        RegisterConverters<DiagramConversions>(DiagramConversions.Conversions, settings => new DiagramConversions(settings));
        RegisterConverters<EbookConversionRules>(EbookConversionRules.Conversions, settings => new EbookConversionRules(settings));
        RegisterConverters<ConversionFormats3>(ConversionFormats3.Conversions, settings => new ConversionFormats3(settings));
        RegisterConverters<WdpConverter>(WdpConverter.Conversions, settings => new WdpConverter(settings));
        RegisterConverters<ConversionTargetProvider>(ConversionTargetProvider.Conversions, settings => new ConversionTargetProvider(settings));
        RegisterConverters<ConversionRegistry17>(ConversionRegistry17.Conversions, settings => new ConversionRegistry17(settings));
        RegisterConverters<ConversionProvider10>(ConversionProvider10.Conversions, settings => new ConversionProvider10(settings));
        RegisterConverters<MailFileConversions>(MailFileConversions.Conversions, settings => new MailFileConversions(settings));
        RegisterConverters<ConvertibleFileTypeSource>(ConvertibleFileTypeSource.Conversions, settings => new ConvertibleFileTypeSource(settings));
        RegisterConverters<EmailFormatProvider>(EmailFormatProvider.Conversions, settings => new EmailFormatProvider(settings));
        RegisterConverters<ConversionProvider2>(ConversionProvider2.Conversions, settings => new ConversionProvider2(settings));
        RegisterConverters<VsdConverter>(VsdConverter.Conversions, settings => new VsdConverter(settings));
        RegisterConverters<ConversionSettings>(ConversionSettings.Conversions, settings => new ConversionSettings(settings));
        RegisterConverters<SupportedConversions>(SupportedConversions.Conversions, settings => new SupportedConversions(settings));
        RegisterConverters<SupportedFormatCatalog>(SupportedFormatCatalog.Conversions, settings => new SupportedFormatCatalog(settings));
        RegisterConverters<ConverterProvider>(ConverterProvider.Conversions, settings => new ConverterProvider(settings));
        RegisterConverters<ConversionFileTypes>(ConversionFileTypes.Conversions, settings => new ConversionFileTypes(settings));
        RegisterConverters<FileConversionProvider>(FileConversionProvider.Conversions, settings => new FileConversionProvider(settings));
        RegisterConverters<VssConverter>(VssConverter.Conversions, settings => new VssConverter(settings));
        RegisterConverters<VstConverter>(VstConverter.Conversions, settings => new VstConverter(settings));
        RegisterConverters<PageDescriptionConverter2>(PageDescriptionConverter2.Conversions, settings => new PageDescriptionConverter2(settings));
        RegisterConverters<ConversionPipeline2>(ConversionPipeline2.Conversions, settings => new ConversionPipeline2(settings));
        RegisterConverters<ConversionRegistry2>(ConversionRegistry2.Conversions, settings => new ConversionRegistry2(settings));
        RegisterConverters<PageDescriptionConverter>(PageDescriptionConverter.Conversions, settings => new PageDescriptionConverter(settings));
        RegisterConverters<ConversionItemProvider>(ConversionItemProvider.Conversions, settings => new ConversionItemProvider(settings));
        RegisterConverters<PresentationConversionProvider>(PresentationConversionProvider.Conversions, settings => new PresentationConversionProvider(settings));
        RegisterConverters<ConversionFormatProvider>(ConversionFormatProvider.Conversions, settings => new ConversionFormatProvider(settings));
        RegisterConverters<ConversionProvider>(ConversionProvider.Conversions, settings => new ConversionProvider(settings));
        RegisterConverters<SupportedFormats2>(SupportedFormats2.Conversions, settings => new SupportedFormats2(settings));
        RegisterConverters<MsgConverter>(MsgConverter.Conversions, settings => new MsgConverter(settings));
        RegisterConverters<ConversionFormats2>(ConversionFormats2.Conversions, settings => new ConversionFormats2(settings));
        RegisterConverters<OtpConverter>(OtpConverter.Conversions, settings => new OtpConverter(settings));
        RegisterConverters<ConversionRegistry11>(ConversionRegistry11.Conversions, settings => new ConversionRegistry11(settings));
        RegisterConverters<PotConverter>(PotConverter.Conversions, settings => new PotConverter(settings));
        RegisterConverters<FormatCatalog5>(FormatCatalog5.Conversions, settings => new FormatCatalog5(settings));
        RegisterConverters<PotxConverter>(PotxConverter.Conversions, settings => new PotxConverter(settings));
        RegisterConverters<WebFileTypeProvider>(WebFileTypeProvider.Conversions, settings => new WebFileTypeProvider(settings));
        RegisterConverters<ConversionTargets3>(ConversionTargets3.Conversions, settings => new ConversionTargets3(settings));
        RegisterConverters<PpsmConverter>(PpsmConverter.Conversions, settings => new PpsmConverter(settings));
        RegisterConverters<ConversionSourceProvider>(ConversionSourceProvider.Conversions, settings => new ConversionSourceProvider(settings));
        RegisterConverters<PptConverter>(PptConverter.Conversions, settings => new PptConverter(settings));
        RegisterConverters<ConversionFormatCatalog>(ConversionFormatCatalog.Conversions, settings => new ConversionFormatCatalog(settings));
        RegisterConverters<ConversionFileTypes3>(ConversionFileTypes3.Conversions, settings => new ConversionFileTypes3(settings));
        RegisterConverters<ConversionRegistry12>(ConversionRegistry12.Conversions, settings => new ConversionRegistry12(settings));
    }

    /// <summary>
    /// Registers eighteen converter classes, after part four and before part six.
    /// </summary>
    private static void RegisterConvertersPartFive()
    {
        RegisterConverters<ConversionTargets2>(ConversionTargets2.Conversions, settings => new ConversionTargets2(settings));
        RegisterConverters<RdlConverter>(RdlConverter.Conversions, settings => new RdlConverter(settings));
        RegisterConverters<ConversionProvider8>(ConversionProvider8.Conversions, settings => new ConversionProvider8(settings));
        RegisterConverters<RssConverter>(RssConverter.Conversions, settings => new RssConverter(settings));
        RegisterConverters<SffConverter>(SffConverter.Conversions, settings => new SffConverter(settings));
        RegisterConverters<ConversionRuleProvider3>(ConversionRuleProvider3.Conversions, settings => new ConversionRuleProvider3(settings));
        RegisterConverters<ConversionCatalog6>(ConversionCatalog6.Conversions, settings => new ConversionCatalog6(settings));
        RegisterConverters<ConversionProvider7>(ConversionProvider7.Conversions, settings => new ConversionProvider7(settings));
        RegisterConverters<ConversionTargets>(ConversionTargets.Conversions, settings => new ConversionTargets(settings));
        RegisterConverters<TiffConverter>(TiffConverter.Conversions, settings => new TiffConverter(settings));
        RegisterConverters<ConversionCatalog16>(ConversionCatalog16.Conversions, settings => new ConversionCatalog16(settings));
        RegisterConverters<ConversionCatalog>(ConversionCatalog.Conversions, settings => new ConversionCatalog(settings));
        RegisterConverters<ConversionFileTypes4>(ConversionFileTypes4.Conversions, settings => new ConversionFileTypes4(settings));
        RegisterConverters<ConversionRules2>(ConversionRules2.Conversions, settings => new ConversionRules2(settings));
        RegisterConverters<ConversionCatalog9>(ConversionCatalog9.Conversions, settings => new ConversionCatalog9(settings));
        RegisterConverters<ConversionSourceList>(ConversionSourceList.Conversions, settings => new ConversionSourceList(settings));
        RegisterConverters<ConversionRegistry9>(ConversionRegistry9.Conversions, settings => new ConversionRegistry9(settings));
        RegisterConverters<ConversionSource2>(ConversionSource2.Conversions, settings => new ConversionSource2(settings));
    }

    /// <summary>
    /// Registers seventeen converter classes, after part five and before the direct
    /// FileTypeCatalog3 registration.
    /// </summary>
    private static void RegisterConvertersPartSix()
    {
        RegisterConverters<ConversionCatalog11>(ConversionCatalog11.Conversions, settings => new ConversionCatalog11(settings));
        RegisterConverters<XfdlConverter>(XfdlConverter.Conversions, settings => new XfdlConverter(settings));
        RegisterConverters<XhtmlConverter>(XhtmlConverter.Conversions, settings => new XhtmlConverter(settings));
        RegisterConverters<ZipConverter>(ZipConverter.Conversions, settings => new ZipConverter(settings));
        RegisterConverters<ConversionCatalog15>(ConversionCatalog15.Conversions, settings => new ConversionCatalog15(settings));
        RegisterConverters<ConversionRuleProvider>(ConversionRuleProvider.Conversions, settings => new ConversionRuleProvider(settings));
        RegisterConverters<ConversionCatalog10>(ConversionCatalog10.Conversions, settings => new ConversionCatalog10(settings));
        RegisterConverters<ConversionCatalog5>(ConversionCatalog5.Conversions, settings => new ConversionCatalog5(settings));
        RegisterConverters<ConvertibleFileTypes2>(ConvertibleFileTypes2.Conversions, settings => new ConvertibleFileTypes2(settings));
        RegisterConverters<ConversionRuleSet>(ConversionRuleSet.Conversions, settings => new ConversionRuleSet(settings));
        RegisterConverters<ConversionRegistry8>(ConversionRegistry8.Conversions, settings => new ConversionRegistry8(settings));
        RegisterConverters<ConversionCatalog14>(ConversionCatalog14.Conversions, settings => new ConversionCatalog14(settings));
        RegisterConverters<EmailConversionSet>(EmailConversionSet.Conversions, settings => new EmailConversionSet(settings));
        RegisterConverters<FileTypeProvider>(FileTypeProvider.Conversions, settings => new FileTypeProvider(settings));
        RegisterConverters<WebFileConversions2>(WebFileConversions2.Conversions, settings => new WebFileConversions2(settings));
        RegisterConverters<ConversionFileTypes2>(ConversionFileTypes2.Conversions, settings => new ConversionFileTypes2(settings));
        RegisterConverters<XpsConverter>(XpsConverter.Conversions, settings => new XpsConverter(settings));
    }

    /// <summary>
    /// Registers seventeen converter classes, after FileTypeCatalog3 and before the direct
    /// ConversionRegistry4 registration.
    /// </summary>
    private static void RegisterConvertersPartSeven()
    {
        RegisterConverters<ConversionRegistry16>(ConversionRegistry16.Conversions, settings => new ConversionRegistry16(settings));
        RegisterConverters<FormatCatalog3>(FormatCatalog3.Conversions, settings => new FormatCatalog3(settings));
        RegisterConverters<ConversionRules3>(ConversionRules3.Conversions, settings => new ConversionRules3(settings));
        RegisterConverters<ConversionRuleProvider2>(ConversionRuleProvider2.Conversions, settings => new ConversionRuleProvider2(settings));
        RegisterConverters<ConversionSource>(ConversionSource.Conversions, settings => new ConversionSource(settings));
        RegisterConverters<ConversionCatalog13>(ConversionCatalog13.Conversions, settings => new ConversionCatalog13(settings));
        RegisterConverters<ConversionFormats4>(ConversionFormats4.Conversions, settings => new ConversionFormats4(settings));
        RegisterConverters<SupportedTargetProvider>(SupportedTargetProvider.Conversions, settings => new SupportedTargetProvider(settings));
        RegisterConverters<ConversionProviderBase>(ConversionProviderBase.Conversions, settings => new ConversionProviderBase(settings));
        RegisterConverters<ConversionPolicy>(ConversionPolicy.Conversions, settings => new ConversionPolicy(settings));
        RegisterConverters<ItemProvider>(ItemProvider.Conversions, settings => new ItemProvider(settings));
        RegisterConverters<MhtmlConverter>(MhtmlConverter.Conversions, settings => new MhtmlConverter(settings));
        RegisterConverters<SupportedConversions3>(SupportedConversions3.Conversions, settings => new SupportedConversions3(settings));
        RegisterConverters<SpreadsheetConverterRules>(SpreadsheetConverterRules.Conversions, settings => new SpreadsheetConverterRules(settings));
        RegisterConverters<WebFileConversions>(WebFileConversions.Conversions, settings => new WebFileConversions(settings));
        RegisterConverters<ConverterRegistry3>(ConverterRegistry3.Conversions, settings => new ConverterRegistry3(settings));
        RegisterConverters<FileConversionCatalog>(FileConversionCatalog.Conversions, settings => new FileConversionCatalog(settings));
    }

    /// <summary>
    /// Registers twenty-one converter classes, after FontConverter and before the final group.
    /// </summary>
    private static void RegisterConvertersPartEight()
    {
        RegisterConverters<FileTypeCatalog4>(FileTypeCatalog4.Conversions, settings => new FileTypeCatalog4(settings));
        RegisterConverters<ConvertibleFileTypes3>(ConvertibleFileTypes3.Conversions, settings => new ConvertibleFileTypes3(settings));
        RegisterConverters<ConversionProvider3>(ConversionProvider3.Conversions, settings => new ConversionProvider3(settings));
        RegisterConverters<PptxConverter>(PptxConverter.Conversions, settings => new PptxConverter(settings));
        RegisterConverters<ConversionTypeProvider>(ConversionTypeProvider.Conversions, settings => new ConversionTypeProvider(settings));
        RegisterConverters<PotmConverter>(PotmConverter.Conversions, settings => new PotmConverter(settings));
        RegisterConverters<ConversionRegistry14>(ConversionRegistry14.Conversions, settings => new ConversionRegistry14(settings));
        RegisterConverters<PpaConverter>(PpaConverter.Conversions, settings => new PpaConverter(settings));
        RegisterConverters<WebFormatProvider>(WebFormatProvider.Conversions, settings => new WebFormatProvider(settings));
        RegisterConverters<ConvertibleFileTypes>(ConvertibleFileTypes.Conversions, settings => new ConvertibleFileTypes(settings));
        RegisterConverters<ConversionRegistry5>(ConversionRegistry5.Conversions, settings => new ConversionRegistry5(settings));
        RegisterConverters<ConvertibleFormats>(ConvertibleFormats.Conversions, settings => new ConvertibleFormats(settings));
        RegisterConverters<PpsxConverter>(PpsxConverter.Conversions, settings => new PpsxConverter(settings));
        RegisterConverters<FileFormatProvider>(FileFormatProvider.Conversions, settings => new FileFormatProvider(settings));
        RegisterConverters<ConversionRegistry18>(ConversionRegistry18.Conversions, settings => new ConversionRegistry18(settings));
        RegisterConverters<ConversionSourceCatalog>(ConversionSourceCatalog.Conversions, settings => new ConversionSourceCatalog(settings));
        RegisterConverters<PubConverter>(PubConverter.Conversions, settings => new PubConverter(settings));
        RegisterConverters<WebFileConversions3>(WebFileConversions3.Conversions, settings => new WebFileConversions3(settings));
        RegisterConverters<ConversionTypeCatalog>(ConversionTypeCatalog.Conversions, settings => new ConversionTypeCatalog(settings));
        RegisterConverters<SldConverter>(SldConverter.Conversions, settings => new SldConverter(settings));
        RegisterConverters<SldmConverter>(SldmConverter.Conversions, settings => new SldmConverter(settings));
    }

    /// <summary>
    /// Registers seventeen converter classes and closes the sequence; any pair first seen here
    /// lands at the end of its source's PossibleConversions.
    /// </summary>
    private static void RegisterConvertersPartNine()
    {
        RegisterConverters<SupportedConversions4>(SupportedConversions4.Conversions, settings => new SupportedConversions4(settings));
        RegisterConverters<ConversionProvider4>(ConversionProvider4.Conversions, settings => new ConversionProvider4(settings));
        RegisterConverters<MnemonicsConverter>(MnemonicsConverter.Conversions, settings => new MnemonicsConverter(settings));
        RegisterConverters<ConversionRegistry>(ConversionRegistry.Conversions, settings => new ConversionRegistry(settings));
        RegisterConverters<ConversionCatalog12>(ConversionCatalog12.Conversions, settings => new ConversionCatalog12(settings));
        RegisterConverters<ConversionProvider9>(ConversionProvider9.Conversions, settings => new ConversionProvider9(settings));
        RegisterConverters<VsscConverter>(VsscConverter.Conversions, settings => new VsscConverter(settings));
        RegisterConverters<TargetConversionSource>(TargetConversionSource.Conversions, settings => new TargetConversionSource(settings));
        RegisterConverters<ConversionTypeCatalog2>(ConversionTypeCatalog2.Conversions, settings => new ConversionTypeCatalog2(settings));
        RegisterConverters<ConversionRegistry6>(ConversionRegistry6.Conversions, settings => new ConversionRegistry6(settings));
        RegisterConverters<ConversionCatalog4>(ConversionCatalog4.Conversions, settings => new ConversionCatalog4(settings));
        RegisterConverters<FileConversionSteps>(FileConversionSteps.Conversions, settings => new FileConversionSteps(settings));
        RegisterConverters<EmailConversionRules>(EmailConversionRules.Conversions, settings => new EmailConversionRules(settings));
        RegisterConverters<ConversionPipeline>(ConversionPipeline.Conversions, settings => new ConversionPipeline(settings));
        RegisterConverters<VsxConverter>(VsxConverter.Conversions, settings => new VsxConverter(settings));
        RegisterConverters<ConversionRegistry3>(ConversionRegistry3.Conversions, settings => new ConversionRegistry3(settings));
        RegisterConverters<ConversionProvider6>(ConversionProvider6.Conversions, settings => new ConversionProvider6(settings));
    }

    /// <summary>
    /// Being generic lets typeof(T) record the concrete class and lets creator return it with its
    /// own type, while the constraint keeps every stored factory within ConversionPipeline3. Worked
    /// example: if a class declares pairs (A→B) and (A→C), the first pair creates the
    /// PossibleConversions for A and adds (A→B). The second finds A already present and adds (A→C).
    /// The pair map gains two entries, both pointing at T.
    /// </summary>
    private static void RegisterConverters<T>(IEnumerable<ConversionPair> conversions, Func<ConverterSettings, T> creator)
        where T : ConversionPipeline3
    {
        // An empty sequence adds nothing, and T then leaves no trace in either map; a null
        // sequence makes foreach throw NullReferenceException, which aborts type initialization.
        foreach (var conversionPair in conversions)
        {
            // The same Type for every pair of one call; it is stored beside the factory in the
            // pair map.
            Type converterType = typeof(T);
            // The source side of the pair chooses the PossibleConversions bucket that receives it.
            FileType sourceType = conversionPair.GetSource();

            // The bucket is created lazily on the first pair with this source, whether from this
            // class or an earlier one; later pairs for the same source reuse it.
            if (!SourceFileTypeMap.ContainsKey(conversionPair.GetSource()))
            {
                SourceFileTypeMap.Add(sourceType, new PossibleConversions(sourceType));
            }

            // AddPair is called once per registered pair, in registration order, so a bucket
            // accumulates pairs from every class that declares that source.
            SourceFileTypeMap[sourceType].AddPair(conversionPair);

            // Dictionary.Add, not the indexer, so an equal pair registered twice throws
            // ArgumentException instead of silently replacing the earlier converter. The wrapping
            // lambda gives the stored delegate the ConversionPipeline3 return type and calls
            // creator on each invocation, producing a new instance every time.
            ConversionPairToConverterTypeMap.Add(conversionPair, (converterType, settings => creator(settings)));
        }
    }

    /// <summary>
    /// Static and deferred: Select runs only when the result is enumerated, yielding one
    /// PossibleConversions per distinct registered source type. The order follows Dictionary
    /// enumeration, which is not a documented ordering, so callers should not depend on it. No
    /// shown code writes the map after initialization, so enumeration is not disturbed by
    /// concurrent changes.
    /// </summary>
    public static IEnumerable<PossibleConversions> GetPossibleConversions() => SourceFileTypeMap.Keys.Select(key => SourceFileTypeMap[key]);

    /// <summary>
    /// Returns a factory, not a converter: the caller supplies ConverterSettings and receives a
    /// newly constructed pipeline on each call. It returns null when no registered pair matches, so
    /// callers must check before invoking.
    /// </summary>
    public Func<ConverterSettings, ConversionPipeline3> FindConverter(FileType sourceType, FileType format)
    {
        // Matching a target format to a pair is left entirely to PossibleConversions.FindPair; for
        // an unregistered source the indexer hands it PossibleConversions.Null.
        var conversionType = this[sourceType].FindPair(format);

        // Only ConverterFunc is returned; the stored Type is not read here. Example: with only
        // (A→B) registered by some class X, FindConverter(A, B) returns the factory stored for
        // that pair, and invoking it with settings constructs a new X. Any pair FindPair returns
        // that is not a key yields null instead of a KeyNotFoundException.
        return ConversionPairToConverterTypeMap.ContainsKey(conversionType) ? ConversionPairToConverterTypeMap[conversionType].ConverterFunc : null;
    }
}
