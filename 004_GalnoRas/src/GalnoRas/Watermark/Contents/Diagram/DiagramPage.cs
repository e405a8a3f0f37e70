namespace GalnoRas.Watermark.Contents.Diagram
{
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Aspose.Diagram;

    /// <summary>
    /// Diagram page.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Page can be defined as a background page for another page, which allows a user
    /// to define background artwork (such as a border, company logo, or page number)
    /// that can be used on several diagram pages.
    /// </para>
    /// <para>
    /// Use <see cref="BackgroundPage"/> and <see cref="IsBackground"/> to check if a page is a background
    /// page and to access the background page for a Diagram drawing foreground page.
    /// </para>
    /// </remarks>
    [ComVisible(false)]
    public class DiagramPage : ContentPart
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DiagramWatermarkPlacementType placementType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly WatermarkStrategyRegistry<ContentKind> strategyRegistry;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DiagramPageCollection pages;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PageProps pageProps;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PrintProps printProps;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DiagramShapeCollection shapes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int pageNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Page nativePage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DiagramContent content;

        /// <summary>
        /// The number is 1-based, as assigned by the page collection. Page and print properties are
        /// fetched from the page sheet once in this constructor.
        /// </summary>
        internal DiagramPage(DiagramContent DiagramContent, WatermarkStrategyRegistry<ContentKind> registry, DiagramPageCollection PageCollection, Page page, int number)
            : base(DiagramContent, registry)
        {
            SetContent(DiagramContent);
            // Every page created here uses the AllPages placement, and ApplyWatermark passes it on
            // unchanged.
            placementType = DiagramWatermarkPlacementType.AllPages;
            strategyRegistry = registry;
            pages = PageCollection;
            SetNativePage(page);
            // These references are kept for the page's lifetime. Width, Height, the margins,
            // IsVisible and the scale read their values from them on each access.
            pageProps = GetNativePage().PageSheet.PageProps;
            printProps = GetNativePage().PageSheet.PrintProps;
            pageNumber = number;
        }
        /// <summary>
        /// Returns the 1-based page number. Shapes on this page report it as their own page number.
        /// </summary>
        [SpecialName]
        internal override int? GetPageLimit() => pageNumber;
        /// <summary>
        /// Gets the shapes collection.
        /// </summary>
        /// <value>The shapes collection.</value>
        public DiagramShapeCollection Shapes => shapes ?? (shapes = new DiagramShapeCollection(GetNativePage().Shapes, this));
        /// <summary>
        /// Gets a value indicating whether this <see cref="DiagramPage"/> is current background.
        /// </summary>
        /// <value>
        ///   <c>true</c> if background; otherwise, <c>false</c>.
        /// </value>
        public bool IsBackground => GetNativePage().Background == BOOL.True;
        /// <summary>
        /// Gets the background page of this page.
        /// </summary>
        /// <value>The background page.</value>
        public DiagramPage BackgroundPage => GetNativePage().BackPage == null ? null : pages.FindPage(GetNativePage().BackPage);
        /// <summary>
        /// Gets the page width with in watermarking content units.
        /// </summary>
        /// <value>
        /// The page width.
        /// </value>
        public double Width => UnitConverter6.InchesToPoints(pageProps.PageWidth.Value * GetScale());
        /// <summary>
        /// Gets the page Height with in watermarking content units.
        /// </summary>
        /// <value>
        /// The page Height.
        /// </value>
        public double Height => UnitConverter6.InchesToPoints(pageProps.PageHeight.Value * GetScale());
        /// <summary>
        /// Gets the page top margin with in watermarking content units.
        /// </summary>
        /// <value>
        /// The page top margin.
        /// </value>
        public double TopMargin => printProps.PageTopMargin.Value > 0 ? UnitConverter6.InchesToPoints(printProps.PageTopMargin.Value) : 0;
        /// <summary>
        /// Gets the page right margin with in watermarking content units.
        /// </summary>
        /// <value>
        /// The page right margin.
        /// </value>
        public double RightMargin => printProps.PageRightMargin.Value > 0 ? UnitConverter6.InchesToPoints(printProps.PageRightMargin.Value) : 0;
        /// <summary>
        /// Gets the page bottom margin with in watermarking content units.
        /// </summary>
        /// <value>
        /// The page bottom margin.
        /// </value>
        public double BottomMargin => printProps.PageBottomMargin.Value > 0 ? UnitConverter6.InchesToPoints(printProps.PageBottomMargin.Value) : 0;
        /// <summary>
        /// Gets the page left margin with in watermarking content units.
        /// </summary>
        /// <value>
        /// The page left margin.
        /// </value>
        public double LeftMargin => printProps.PageLeftMargin.Value > 0 ? UnitConverter6.InchesToPoints(printProps.PageLeftMargin.Value) : 0;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DiagramPage"/> is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisible
        {
            // Showing a page sets Undefined rather than a dedicated visible value. For this reason
            // the getter treats every value other than Hidden as visible.
            get => pageProps.UIVisibility.Value != UIVisibilityValue.Hidden; set => pageProps.UIVisibility.Value = value ? UIVisibilityValue.Undefined : UIVisibilityValue.Hidden;
        }
        /// <summary>
        /// Get the name of the page.
        /// </summary>
        /// <value>
        /// The name of the page.
        /// </value>
        public string Name => GetNativePage().Name;
        internal Page GetNativePage()
        {
            return nativePage;
        }

        private void SetNativePage(Page page)
        {
            nativePage = page;
        }

        /// <summary>
        /// Shapes use this owning content when they create or attach images.
        /// </summary>
        internal DiagramContent GetContent2()
        {
            return content;
        }

        private void SetContent(DiagramContent DiagramContent)
        {
            content = DiagramContent;
        }

        /// <summary>
        /// Ratio of page scale to drawing scale, applied to every size and position. For example, a
        /// page scale of 1 and a drawing scale of 4 give 0.25. A drawing scale of zero gives an
        /// infinite or NaN ratio.
        /// </summary>
        internal double GetScale()
        {
            return pageProps.PageScale.Value / pageProps.DrawingScale.Value;
        }

        /// <summary>
        /// The page does no drawing itself. It hands the watermark, the caller's flag state and its
        /// placement to the strategy registry as one settings collection.
        /// </summary>
        internal void ApplyWatermark(Watermark watermark, FlagState flagState)
        {
            DiagramWatermarkPlacement placement;
            placement = new DiagramWatermarkPlacement();
            placement.SetPlacement(placementType);
            var settings = new SettingsCollection(new SettingsBase[] { flagState, placement });
            strategyRegistry.AddWatermark((ContentPart)this, watermark, settings);
        }

        /// <summary>
        /// double.MinValue is treated as "no value" and reported as 0. Other values are scaled and
        /// then converted from inches to points. For example, 2 inches at scale 0.5 gives 1 inch,
        /// which is 72 points.
        /// </summary>
        internal double ToDisplayUnits(double value)
        {
            if (value.Equals(double.MinValue))
            {
                return 0.0;
            }
            return UnitConverter6.InchesToPoints(value * GetScale());
        }

        internal double ToDisplayUnits(DoubleValue DoubleValue)
        {
            return ToDisplayUnits(DoubleValue.Value);
        }

        /// <summary>
        /// Inverse of ToDisplayUnits, and the result is tagged as inches. For example, 72 points at
        /// scale 0.5 gives 1 inch / 0.5 = 2 inches. The double.MinValue mapping is not reversed.
        /// </summary>
        internal DoubleValue ToNativeUnits(double value)
        {
            return new DoubleValue(UnitConverter6.PointsToInches(value / GetScale()), MeasureConst.IN);
        }

        private DoubleValue ToNativeUnits(DoubleValue value)
        {
            return ToNativeUnits(value.Value);
        }
    }
}
