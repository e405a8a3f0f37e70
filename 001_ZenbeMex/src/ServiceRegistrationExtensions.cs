/*
 * Groups service registrations into public extension methods on ServiceCollection, each returning
 * the same collection so calls can be chained. RegisterLayoutServices, RegisterTableServices and
 * RegisterShapeServices each run three private helpers in a fixed order, while the markup and
 * format methods register directly. Registrations go through ServiceRegistry helpers that take an
 * interface and implementation pair, a single type, or a factory delegate. Some factory delegates
 * are built once and kept in static fields of DelegateCache, so running the registration again
 * reuses the same delegate instances.
 */
using System;

internal static partial class ServiceRegistrationExtensions
{
    /// <summary>
    /// Registers NullLogger as the LoggerBase implementation, plus one other interface pair, and
    /// hands the collection back for chaining.
    /// </summary>
    public static ServiceCollection RegisterMarkupServices(this ServiceCollection self)
    {
        ServiceRegistry.ayrn<LoggerBase, NullLogger>(self);
        ServiceRegistry.ayrn<dni, rrp>(self);
        return self;
    }

    /// <summary>
    /// Runs the core, document and collection registrations in that order. Each helper adds to the
    /// same collection, so later helpers extend what earlier ones registered rather than starting a
    /// new collection.
    /// </summary>
    public static ServiceCollection RegisterLayoutServices(this ServiceCollection self)
    {
        RegisterCoreServices(self);
        RegisterDocumentServices(self);
        RegisterCollectionServices(self);
        return self;
    }

    /// <summary>
    /// Adds fifty types through ayro, each under its own concrete type with no interface pairing,
    /// then EmptyWriter, EmptyLayoutRun and NoOpHandler through ayrw.
    /// </summary>
    public static ServiceCollection RegisterFormatServices(this ServiceCollection self)
    {
        ServiceRegistry.ayro<fvp>(self);
        ServiceRegistry.ayro<eap>(self);
        ServiceRegistry.ayro<DualPassOperation>(self);
        ServiceRegistry.ayro<ThreeStepOperation>(self);
        ServiceRegistry.ayro<emh>(self);
        ServiceRegistry.ayro<ShadingPass>(self);
        ServiceRegistry.ayro<kyw>(self);
        ServiceRegistry.ayro<ovw>(self);
        ServiceRegistry.ayro<ValueStoreOperation>(self);
        ServiceRegistry.ayro<oem>(self);
        ServiceRegistry.ayro<PageImageProcessor>(self);
        ServiceRegistry.ayro<DashedStrokeOperator>(self);
        ServiceRegistry.ayro<sep>(self);
        ServiceRegistry.ayro<srx>(self);
        ServiceRegistry.ayro<fke>(self);
        ServiceRegistry.ayro<dqe>(self);
        ServiceRegistry.ayro<rul>(self);
        ServiceRegistry.ayro<BorderPass>(self);
        ServiceRegistry.ayro<tjw>(self);
        ServiceRegistry.ayro<BoundedCache>(self);
        ServiceRegistry.ayro<krr>(self);
        ServiceRegistry.ayro<PolylineSegment>(self);
        ServiceRegistry.ayro<tps>(self);
        ServiceRegistry.ayro<lky>(self);
        ServiceRegistry.ayro<hxl>(self);
        ServiceRegistry.ayro<rzi>(self);
        ServiceRegistry.ayro<AlignmentPolicy>(self);
        ServiceRegistry.ayro<ColorScaleApplier>(self);
        ServiceRegistry.ayro<ParagraphSpacingAdjuster>(self);
        ServiceRegistry.ayro<ayd>(self);
        ServiceRegistry.ayro<xcm>(self);
        ServiceRegistry.ayro<bdq>(self);
        ServiceRegistry.ayro<ntx>(self);
        ServiceRegistry.ayro<pby>(self);
        ServiceRegistry.ayro<wft>(self);
        ServiceRegistry.ayro<gvw>(self);
        ServiceRegistry.ayro<wlt>(self);
        ServiceRegistry.ayro<syc>(self);
        ServiceRegistry.ayro<FloatValueSetter>(self);
        ServiceRegistry.ayro<TransformStep>(self);
        ServiceRegistry.ayro<LineSpacingOperation>(self);
        ServiceRegistry.ayro<djx>(self);
        ServiceRegistry.ayro<rlf>(self);
        ServiceRegistry.ayro<CharacterScaleOperation>(self);
        ServiceRegistry.ayro<vog>(self);
        ServiceRegistry.ayro<FontScaleOperation>(self);
        ServiceRegistry.ayro<act>(self);
        ServiceRegistry.ayro<BezierSegment>(self);
        ServiceRegistry.ayro<erx>(self);
        ServiceRegistry.ayro<lqg>(self);
        ServiceRegistry.ayrw<EmptyWriter>(self);
        ServiceRegistry.ayrw<EmptyLayoutRun>(self);
        ServiceRegistry.ayrw<NoOpHandler>(self);
        return self;
    }

    /// <summary>
    /// Runs the calculator, text and table-layout registrations in that order on the same
    /// collection.
    /// </summary>
    public static ServiceCollection RegisterTableServices(this ServiceCollection self)
    {
        RegisterCalculatorServices(self);
        RegisterTextServices(self);
        RegisterTableLayoutServices(self);
        return self;
    }

    /// <summary>
    /// Runs the section, content and paragraph registrations in that order; only the section helper
    /// uses ayrw, while the other two mix pair and single-type helpers.
    /// </summary>
    public static ServiceCollection RegisterShapeServices(this ServiceCollection self)
    {
        RegisterSectionServices(self);
        RegisterContentServices(self);
        RegisterParagraphServices(self);
        return self;
    }

    /// <summary>
    /// Core registrations, mostly interface pairs through ayrv, with single types through ayrw, one
    /// pair through ayrr and three factories through ayrx.
    /// </summary>
    private static ServiceCollection RegisterCoreServices(this ServiceCollection self)
    {
        ServiceRegistry.ayrv<fnr, ttu>(self);
        ServiceRegistry.ayrw<ContentClassifier>(self);
        ServiceRegistry.ayrv<xdx, whj>(self);
        ServiceRegistry.ayrv<IFontProvider, FontManager>(self);
        ServiceRegistry.ayrv<ImageContext, oxs>(self);
        ServiceRegistry.ayrr<AssetSource, stg>(self);
        ServiceRegistry.ayrv<CacheBase, NormalizedKeyCache>(self);
        ServiceRegistry.ayrv<ValueStore, qcs>(self);
        // Three separate factories are added for IFlushable3, so the collection receives three
        // registrations under that one service type. Each delegate is created on first use and
        // stored in its DelegateCache field, for example SeeFactoryOne bound to Instance.awji; a
        // later call finds the field non-null and passes the stored delegate again.
        ServiceRegistry.ayrx<IFlushable3>(self, DelegateCache.SeeFactoryOne ?? (DelegateCache.SeeFactoryOne = new Func<IServiceProvider, IFlushable3>(DelegateCache.Instance.awji)));
        ServiceRegistry.ayrx<IFlushable3>(self, DelegateCache.SeeFactoryTwo ?? (DelegateCache.SeeFactoryTwo = new Func<IServiceProvider, IFlushable3>(DelegateCache.Instance.awjj)));
        ServiceRegistry.ayrx<IFlushable3>(self, DelegateCache.SeeFactoryThree ?? (DelegateCache.SeeFactoryThree = new Func<IServiceProvider, IFlushable3>(DelegateCache.Instance.awjk)));
        ServiceRegistry.ayrv<IMetricsReader, RequestFactory>(self);
        ServiceRegistry.ayrv<ITextTokenizer, SymbolReplacer>(self);
        return self;
    }

    /// <summary>
    /// Document-level registrations that use only ayrr for interface pairs and ayrs for types
    /// registered by themselves.
    /// </summary>
    private static ServiceCollection RegisterDocumentServices(this ServiceCollection self)
    {
        ServiceRegistry.ayrr<IDocumentExporter, epm>(self);
        ServiceRegistry.ayrs<DocumentContext5>(self);
        ServiceRegistry.ayrs<ItemCatalog>(self);
        ServiceRegistry.ayrs<OperationContext>(self);
        ServiceRegistry.ayrs<skg>(self);
        ServiceRegistry.ayrs<xeu>(self);
        ServiceRegistry.ayrs<ImageFieldRenderer>(self);
        ServiceRegistry.ayrr<IRouteResolver, LayoutElementFactory>(self);
        ServiceRegistry.ayrr<IStyleApplier, lcd>(self);
        ServiceRegistry.ayrr<FontMetricsSource, FontFallbackResolver>(self);
        ServiceRegistry.ayrs<HandlerFactory>(self);
        ServiceRegistry.ayrs<ShapeTransformReader>(self);
        ServiceRegistry.ayrs<FillFactory>(self);
        ServiceRegistry.ayrr<IDocumentOpener, mvz>(self);
        ServiceRegistry.ayrr<IPositionMatcher, imc>(self);
        ServiceRegistry.ayrr<IGlyphMeasure, bms>(self);
        return self;
    }

    /// <summary>
    /// Collection registrations: IContentSource2 and IGroupCollection go in as interface pairs
    /// through ayrn, and every other type is added by its concrete type through ayro.
    /// </summary>
    private static ServiceCollection RegisterCollectionServices(this ServiceCollection self)
    {
        ServiceRegistry.ayrn<IContentSource2, ckm>(self);
        ServiceRegistry.ayro<ResourceCollections>(self);
        ServiceRegistry.ayro<EntityRequest>(self);
        ServiceRegistry.ayro<StyleScopeCollection>(self);
        ServiceRegistry.ayro<FallbackRegistry>(self);
        ServiceRegistry.ayro<VersionedRecordList>(self);
        ServiceRegistry.ayro<LazyRecordResolver>(self);
        ServiceRegistry.ayro<ItemCollectionWrapper>(self);
        ServiceRegistry.ayro<PageRotator>(self);
        ServiceRegistry.ayro<StepEnumerator>(self);
        ServiceRegistry.ayro<ikz>(self);
        ServiceRegistry.ayro<StreamReader4>(self);
        ServiceRegistry.ayrn<IGroupCollection, kpu>(self);
        ServiceRegistry.ayro<BoundsCalculator>(self);
        return self;
    }

    /// <summary>
    /// LayoutSink is added by itself through ayrw, while the layout calculator and key resolver are
    /// interface pairs through ayrv.
    /// </summary>
    private static ServiceCollection RegisterCalculatorServices(this ServiceCollection self)
    {
        ServiceRegistry.ayrv<ILayoutCalculator, lzu>(self);
        ServiceRegistry.ayrw<LayoutSink>(self);
        ServiceRegistry.ayrv<IKeyResolver, NodeFactoryProvider>(self);
        return self;
    }

    /// <summary>
    /// Table layout registrations: ayrn is used for interface pairs and ayro for concrete types,
    /// and IItemLister comes from a factory.
    /// </summary>
    private static ServiceCollection RegisterTableLayoutServices(this ServiceCollection self)
    {
        ServiceRegistry.ayrn<ILayoutEngine, vnu>(self);
        ServiceRegistry.ayrn<LayoutBuilderBase, RunLayoutBuilder>(self);
        ServiceRegistry.ayrn<IRelationResolver, tom>(self);
        ServiceRegistry.ayrn<IStyleIndex, DependencyResolver>(self);
        ServiceRegistry.ayrn<DimensionEvaluator, DimensionRule>(self);
        ServiceRegistry.ayrn<ITextLayout2, hve>(self);
        ServiceRegistry.ayro<jcs>(self);
        ServiceRegistry.ayrn<IItemCollection, weh>(self);
        ServiceRegistry.ayrn<IEntryList, bnv>(self);
        // Nine implementations are added under IBatchSubmitter in the order written, from luf
        // through wpq, so the collection receives all nine under that one interface.
        ServiceRegistry.ayrn<IBatchSubmitter, luf>(self);
        ServiceRegistry.ayrn<IBatchSubmitter, DirtyTracker>(self);
        ServiceRegistry.ayrn<IBatchSubmitter, ColumnLayoutAdjuster>(self);
        // ColumnLayoutAdjuster therefore appears in the collection twice: once under
        // IBatchSubmitter above and once under its concrete type.
        ServiceRegistry.ayro<ColumnLayoutAdjuster>(self);
        ServiceRegistry.ayrn<IBatchSubmitter, low>(self);
        ServiceRegistry.ayrn<IBatchSubmitter, wkj>(self);
        ServiceRegistry.ayrn<IBatchSubmitter, swf>(self);
        ServiceRegistry.ayrn<IBatchSubmitter, eqi>(self);
        ServiceRegistry.ayrn<IBatchSubmitter, BracketPairer>(self);
        ServiceRegistry.ayrn<IBatchSubmitter, wpq>(self);
        // The method group awip is wrapped in a new Func on every call and is not cached in
        // DelegateCache, so each registration run allocates a fresh delegate.
        ServiceRegistry.ayrp<IItemLister>(self, new Func<IServiceProvider, IItemLister>(awip));
        ServiceRegistry.ayro<dyv>(self);
        ServiceRegistry.ayro<bi>(self);
        ServiceRegistry.ayro<RectangleSpacingFixer>(self);
        ServiceRegistry.ayro<eky>(self);
        ServiceRegistry.ayrn<IDiffer, CellBoundsBuilder>(self);
        return self;
    }

    /// <summary>
    /// Text registrations: ayrr for interface pairs, ayrs for single types, and ayrt for the two
    /// factory-built services.
    /// </summary>
    private static ServiceCollection RegisterTextServices(this ServiceCollection self)
    {
        ServiceRegistry.ayrr<fom, tus>(self);
        ServiceRegistry.ayrs<ljv>(self);
        // HwqFactory is cached the same way as the IFlushable3 factories, binding Instance.awjl
        // once and reusing it on later runs.
        ServiceRegistry.ayrt<ITextInfo>(self, DelegateCache.HwqFactory ?? (DelegateCache.HwqFactory = new Func<IServiceProvider, ITextInfo>(DelegateCache.Instance.awjl)));
        ServiceRegistry.ayrs<wjj>(self);
        ServiceRegistry.ayrs<bgx>(self);
        ServiceRegistry.ayrr<ITextMetrics, thw>(self);
        ServiceRegistry.ayrr<IScaleCalculator, FractionTracker>(self);
        ServiceRegistry.ayrs<LineSpacingCalculator>(self);
        ServiceRegistry.ayrr<IPartCollection, HeaderFooterManager>(self);
        ServiceRegistry.ayrr<IPartResolver, biw>(self);
        ServiceRegistry.ayrr<ILayoutMeasurer, exf>(self);
        ServiceRegistry.ayrr<IPageLayout, sjt>(self);
        ServiceRegistry.ayrr<pzs, ixw>(self);
        ServiceRegistry.ayrr<ith, mgf>(self);
        // The factory for fjr is the method group awiq in a fresh Func each time, not a cached
        // delegate.
        ServiceRegistry.ayrt<fjr>(self, new Func<IServiceProvider, fjr>(awiq));
        ServiceRegistry.ayrs<ProgressReporter>(self);
        return self;
    }

    private static ServiceCollection RegisterSectionServices(this ServiceCollection self)
    {
        ServiceRegistry.ayrw<SectionRepository>(self);
        return self;
    }

    /// <summary>
    /// Paragraph registrations: the batch writers, style resolver and render pass are interface
    /// pairs through ayrn, and the rest are concrete types through ayro.
    /// </summary>
    private static ServiceCollection RegisterParagraphServices(this ServiceCollection self)
    {
        ServiceRegistry.ayro<ParagraphAlignmentResolver>(self);
        ServiceRegistry.ayrn<IBatchWriter, RegionSelector>(self);
        ServiceRegistry.ayrn<IBatchWriterAsync, kyl>(self);
        ServiceRegistry.ayrn<IStyleResolver, LineLayouter>(self);
        ServiceRegistry.ayro<ekj>(self);
        ServiceRegistry.ayro<wdu>(self);
        ServiceRegistry.ayro<pnm>(self);
        ServiceRegistry.ayro<soo>(self);
        ServiceRegistry.ayro<HeaderFooterBuilder>(self);
        ServiceRegistry.ayro<HeaderFooterFactory>(self);
        ServiceRegistry.ayrn<IRenderPass, fig>(self);
        return self;
    }

    /// <summary>
    /// One interface pair through ayrr and two single types through ayrs.
    /// </summary>
    private static ServiceCollection RegisterContentServices(this ServiceCollection self)
    {
        ServiceRegistry.ayrr<IFragmentSource, hvp>(self);
        ServiceRegistry.ayrs<DocumentWriter4>(self);
        ServiceRegistry.ayrs<FontSettingsFactory>(self);
        return self;
    }

    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Static delegate slots that start null and are filled by the first registration run that
        /// needs them, then reused on every later run.
        /// </summary>
        public static Func<IServiceProvider, IFlushable3> SeeFactoryOne;
        public static Func<IServiceProvider, IFlushable3> SeeFactoryTwo;
        public static Func<IServiceProvider, IFlushable3> SeeFactoryThree;
        public static Func<IServiceProvider, ITextInfo> HwqFactory;
        /// <summary>
        /// Shared instance whose methods awji, awjj, awjk and awjl back the cached delegates; it is
        /// created when the class is initialized.
        /// </summary>
        public static readonly DelegateCache Instance = new DelegateCache();

        public DelegateCache()
        {
        }
    }
}
