internal abstract partial class CadPageRenderer : IRasterizer {
    /// <summary>
    /// Backend mode fixed at construction. FinalizeLayout compares it with FillMode.Winding to
    /// choose the unlimited preparation mode, and Initialize passes it to the background rectangle
    /// factory.
    /// </summary>
    internal readonly FillMode renderBackend;
    /// <summary>
    /// Starts from the rasterization options' ScaleMethod inside CreateRootNode. It is then
    /// replaced by ShrinkToFit or GrowToFit from the computed zoom, or by None when the page has no
    /// bounds.
    /// </summary>
    private ZenviNor.FileFormats.Cad.ScaleType scaleMethod;
    private System.Threading.CancellationToken cancellationToken;
    /// <summary>
    /// Uniform scale that CreateRootNode computes and applies to the root transform: the options'
    /// Zoom times the smallest per-axis fit scale. Callers read it back through GetZoom.
    /// </summary>
    private double zoom;
    /// <summary>
    /// Created in the constructor and disposed and nulled by CompleteRendering, so GetBounds
    /// returns null after rendering completes.
    /// </summary>
    private ResourceCache resourceCache;
    /// <summary>
    /// When set, Initialize adds no background rectangle and AppendPages adds no watermark text,
    /// and AppendPages stops treating empty renderers as skippable.
    /// </summary>
    private bool drawingSuppressed;
    /// <summary>
    /// ComputeRelativeViewport captures these three page sizes before dividing width and height by
    /// RelativeScale. RestorePageSize writes back width and height only.
    /// </summary>
    private float savedPageWidth;
    private float savedPageHeight;
    private float savedPageDepth;
    /// <summary>
    /// Consulted only in CreateRootNode when Origin3D is non-zero and fitting is on; it re-adds the
    /// absolute minimum coordinates to the offsets.
    /// </summary>
    private bool preserveOffset;
    private ZenviNor.Image sourceImage;
    /// <summary>
    /// ScaleAndPad caps the output area only when GetMaxPixels returns a positive value; zero or
    /// negative disables the cap.
    /// </summary>
    private readonly int maxPixels;
    /// <summary>
    /// Page container built by GetBoundsOut. Child 0 is the root node that Initialize reads back.
    /// Its GetScale and GetOffset serve as the page width and height in the background, watermark
    /// and text code. It is set to null when the page turns out empty.
    /// </summary>
    private ToleranceValue pages;
    /// <summary>
    /// Assigned by GetDrawingSize and GetBoundsOut; GetRasterizationOptions reads through it, so
    /// those calls must come first.
    /// </summary>
    private ZenviNor.ImageOptions.ImageOptionsBase imageOptions;
    private ArgbColor3 backgroundColor;
    private ArgbColor3 drawColor;
    private bool useBackground;
    /// <summary>
    /// Builds the node for one page. Initialize then attaches the layout shape and margin transform
    /// to it and nests it under the root.
    /// </summary>
    protected abstract VisitableNode2 CreatePage(int pageIndex);
    internal abstract void ApplyPenOptions(ZenviNor.ImageOptions.PenOptions penOptions);
    /// <summary>
    /// Reports whether the page has bounds. The out min and max feed the fit scales, the page size
    /// fallback and the drawing size.
    /// </summary>
    protected abstract bool GetPageBounds(int pageIndex, out Vector3D2 min, out Vector3D2 max);
    /// <summary>
    /// Collects failures from AddFailure; CompleteRendering hands the whole set to the options'
    /// callback.
    /// </summary>
    private readonly ZenviNor.ImageOptions.CadRenderResult renderResult = new ZenviNor.ImageOptions.CadRenderResult();
    /// <summary>
    /// If any component is non-zero, CreateRootNode treats the drawing as having an origin. It then
    /// undoes the shift that moves negative minimum coordinates to zero.
    /// </summary>
    internal ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint Origin3D = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint();
    /// <summary>
    /// Starts with a white background, a black draw color, a fresh resource cache and no
    /// cancellation. GetBoundsOut later replaces the colors and token from the options.
    /// </summary>
    protected CadPageRenderer(ZenviNor.Image image, FillMode backend) {
        renderBackend = backend;
        SetSourceImage(image);
        SetBackgroundColor(ArgbColor3.White);
        SetDrawColor(ArgbColor3.Black);
        resourceCache = new ResourceCache();
        SetCancellationToken(System.Threading.CancellationToken.None);
    }
    internal virtual bool GetPreserveOffset() {
        return preserveOffset;
    }
    internal virtual void SetPreserveOffset(bool value) {
        preserveOffset = value;
    }
    protected ZenviNor.Image GetSourceImage() {
        return sourceImage;
    }
    private void SetSourceImage(ZenviNor.Image image) {
        sourceImage = image;
    }
    protected virtual int GetMaxPixels() {
        return maxPixels;
    }
    public ZenviNor.FileFormats.Cad.ScaleType GetScaleMethod() {
        return scaleMethod;
    }
    protected void SetScaleMethod(ZenviNor.FileFormats.Cad.ScaleType value) {
        scaleMethod = value;
    }
    public bool IsDrawingSuppressed() {
        return drawingSuppressed;
    }
    public void SetDrawingSuppressed(bool value) {
        drawingSuppressed = value;
    }
    public double GetZoom() {
        return zoom;
    }
    public ToleranceValue GetOptions() {
        return pages;
    }
    protected void SetPages(ToleranceValue value) {
        pages = value;
    }
    public ZenviNor.ImageOptions.ImageOptionsBase GetOptions2() {
        return imageOptions;
    }
    private void SetOptions2(ZenviNor.ImageOptions.ImageOptionsBase options) {
        imageOptions = options;
    }
    /// <summary>
    /// Returns null until options have been assigned. The explicit cast throws InvalidCastException
    /// if VectorRasterizationOptions holds a different non-null type.
    /// </summary>
    public ZenviNor.ImageOptions.CadRasterizationOptions GetRasterizationOptions() {
        if (GetOptions2() == null) {
            return null;
        }
        return (ZenviNor.ImageOptions.CadRasterizationOptions)GetOptions2().VectorRasterizationOptions;
    }
    /// <summary>
    /// Falls back to High when no options are set yet; otherwise uses the object precision from the
    /// quality settings.
    /// </summary>
    public ZenviNor.ImageOptions.RasterizationQualityValue GetRasterizationQuality() {
        if (GetRasterizationOptions() == null) {
            return ZenviNor.ImageOptions.RasterizationQualityValue.High;
        }
        return GetRasterizationOptions().Quality.ObjectsPrecision;
    }
    /// <summary>
    /// Hands out the resource cache, which is null once CompleteRendering has run.
    /// </summary>
    public ResourceCache GetBounds() {
        return resourceCache;
    }
    public System.Threading.CancellationToken GetCancellationToken() {
        return cancellationToken;
    }
    private void SetCancellationToken(System.Threading.CancellationToken token) {
        cancellationToken = token;
    }
    public ArgbColor3 GetBackgroundColor() {
        return backgroundColor;
    }
    private void SetBackgroundColor(ArgbColor3 color) {
        backgroundColor = color;
    }
    public ArgbColor3 GetDrawColor() {
        return drawColor;
    }
    private void SetDrawColor(ArgbColor3 color) {
        drawColor = color;
    }
    /// <summary>
    /// Empty hook for subclasses; the base class draws its background through Initialize instead.
    /// </summary>
    public virtual void DrawBackground(VisitableNode2 node, ZenviNor.ImageOptions.ImageOptionsBase options) {
    }
    /// <summary>
    /// Returns one RenderSettings5 per layout to render, each with its index, its computed page
    /// size and its name. With no requested layouts it lists every layout of the source image in
    /// image order. Otherwise it follows the requested order, so a name requested twice yields two
    /// entries. An unknown name throws InvalidOperationException that lists every available layout,
    /// one per line.
    /// </summary>
    public virtual System.Collections.Generic.List<RenderSettings5> RasterizeEntities(ZenviNor.ImageOptions.ImageOptionsBase options, IImageExporter exporter) {
        // Subclasses get a chance to adjust the options before the layouts are read from them.
        PrepareOptions(options);
        ZenviNor.ImageOptions.CadRasterizationOptions rasterizationOptions = (ZenviNor.ImageOptions.CadRasterizationOptions)options.VectorRasterizationOptions;
        int index;
        System.Collections.Generic.IList<string> layoutNames;
        int layoutPosition, layoutIndex;
        System.Collections.Generic.List<RenderSettings5> result = new System.Collections.Generic.List<RenderSettings5>();
        layoutNames = GetSourceImage().GetLayoutNames();
        System.Text.StringBuilder availableLayouts;
        // A null array and an empty array both mean "all layouts". For example, three layouts in
        // the image yield entries 0, 1 and 2.
        if (rasterizationOptions.Layouts == null || rasterizationOptions.Layouts != null && rasterizationOptions.Layouts.Length == 0) {
            for (index = 0; index < layoutNames.Count; index++) {
                string layoutName = layoutNames[index];
                result.Add(new RenderSettings5(index, CalculatePageSize(GetSourceImage(), options, exporter, index), layoutName));
            }
        } else {
            for (layoutPosition = 0; layoutPosition < rasterizationOptions.Layouts.Length; layoutPosition++) {
                // Names are matched through the overridable FindLayoutIndex; -1 means no match.
                layoutIndex = FindLayoutIndex(rasterizationOptions.Layouts[layoutPosition], layoutNames);
                if (layoutIndex == -1) {
                    availableLayouts = new System.Text.StringBuilder();
                    foreach (string name in layoutNames) {
                        availableLayouts.AppendLine(name);
                    }
                    // Braces in the requested name are doubled because the whole message goes
                    // through string.Format, which inserts the list of available layouts. Without
                    // doubling, a name such as "A{1}" would be read as a placeholder and make the
                    // format call throw.
                    throw new System.InvalidOperationException(string.Format(ResourceStrings2.GetString(-923306759) + (rasterizationOptions.Layouts[layoutPosition] ?? string.Empty).Replace("{", "{{").Replace("}", "}}") + ResourceStrings2.GetString(-923306800) + System.Environment.NewLine + ResourceStrings2.GetString(-923306875), availableLayouts.ToString()));
                }
                // The stored name comes from the image list, not from the request, at the matched
                // index.
                result.Add(new RenderSettings5(layoutIndex, CalculatePageSize(GetSourceImage(), options, exporter, layoutIndex), layoutNames[layoutIndex]));
            }
        }
        return result;
    }
    /// <summary>
    /// Empty hook; RasterizeEntities calls it before reading Layouts.
    /// </summary>
    public virtual void PrepareOptions(ZenviNor.ImageOptions.ImageOptionsBase options) {
    }
    /// <summary>
    /// Exact, case-sensitive match through IList.IndexOf. It returns the first matching index, or
    /// -1 when the name is absent.
    /// </summary>
    protected virtual int FindLayoutIndex(string layoutName, System.Collections.Generic.IList<string> layoutNames) {
        return layoutNames.IndexOf(layoutName);
    }
    /// <summary>
    /// Builds the render tree for one page. GetBoundsOut computes the clip window, layout shape and
    /// transforms and inserts the root into the page container. The new page is prepared with the
    /// root's fit transform and hung under the root. Only then does the root receive rootTransform,
    /// which adds the clip shift, and get finalized. Finally the background is placed first so that
    /// it draws beneath everything.
    /// </summary>
    public virtual void Initialize(ZenviNor.ImageOptions.ImageOptionsBase options, int pageIndex) {
        VisitableNode2 page, root;
        NodeBase5 background;
        Vector3D2 clipMin, clipMax;
        ShapeGroup layoutShape;
        Transform2 marginTransform, rootTransform;
        GetBoundsOut(options, pageIndex, out clipMin, out clipMax, out layoutShape, out marginTransform, out rootTransform);
        page = CreatePage(pageIndex);
        page.SetNestedEntity(layoutShape);
        page.SetCurrent(marginTransform);
        // GetBoundsOut has just inserted the root at index 0, so index 0 is the root at this
        // point. The background inserted below takes index 0 only afterwards.
        root = (VisitableNode2)GetOptions()[0];
        // The page is prepared against the root's current fit transform, before rootTransform with
        // its clip translation replaces it.
        PrepareNode(page, clipMin, clipMax, root.GetCurrent(), options.ShouldExportLayers());
        AppendPages(page, root, options);
        // rootTransform is a clone of the fit transform, with the clip shift appended when a
        // partial viewport is used.
        root.SetCurrent(rootTransform);
        FinalizeLayout(root, options.ShouldExportLayers());
        if (!IsDrawingSuppressed()) {
            // The rectangle is sized from the page container's scale and offset values and uses
            // the options' background color.
            background = SolidRectangleFactory.CreateColoredRectangle(options.VectorRasterizationOptions.BackgroundColor, renderBackend, GetOptions().GetScale(), GetOptions().GetOffset(), GetRasterizationOptions().EmbedBackground);
            if (background != null) {
                GetOptions().InsertChild(0, background);
            }
        }
        // If nothing was drawn into the page, the page container is cleared so that callers see no
        // page.
        if (page.ChildCount() == 0) {
            SetPages(null);
        }
    }
    /// <summary>
    /// Returns null when there is no source image; otherwise the image supplies the glyph layout
    /// for the character.
    /// </summary>
    internal TextLayout5 CreateCharacterShape(char character, FontStyle3 style, string fontName) {
        if (GetSourceImage() == null) {
            return null;
        }
        return GetSourceImage().GetCharacterLayout(character, style, fontName);
    }
    /// <summary>
    /// Default preparation uses no rotation, Default mode and no size threshold (double.MaxValue).
    /// Subclasses may override it.
    /// </summary>
    protected virtual void PrepareNode(VisitableNode2 node, Vector3D2 min, Vector3D2 max, Transform2 transform, bool exportLayers) {
        node.Prepare(min, max, transform, 0d, null, true, RenderMode5.Default, double.MaxValue, exportLayers);
    }
    /// <summary>
    /// Returns the output size, the margins to use and a scale. In legacy mode the image size, or
    /// the exporter's size for it, is used when non-empty. The scale is then that width over
    /// PageWidth, or over the image width when PageWidth is 0. For example, an exporter width of
    /// 800 with PageWidth 400 gives a scale of 2. Otherwise the size comes from explicit dimensions
    /// or the drawing extent, converted between units and padded by ScaleAndPad.
    /// </summary>
    protected System.ValueTuple<ZenviNor.SizeF, ZenviNor.ImageOptions.Margins, float> ComputePageLayout(ZenviNor.ImageOptions.ImageOptionsBase options, ZenviNor.ImageOptions.PageSizingOptions sizing, IImageExporter exporter, int pageIndex) {
        ZenviNor.ImageOptions.Margins margins;
        Vector3D2 extent;
        ZenviNor.SizeF size;
        size = default(ZenviNor.SizeF);
        ZenviNor.SizeF imageSize;
        ZenviNor.ImageOptions.UnitType sourceUnit, outputUnit;
        if (sizing.LegacySizingMode) {
            imageSize = GetImageSize(GetSourceImage(), (ZenviNor.ImageOptions.CadRasterizationOptions)options.VectorRasterizationOptions, pageIndex);
            if (exporter != null) {
                size = exporter.CalculateSize(sizing, GetSourceImage(), (ZenviNor.ImageOptions.CadRasterizationOptions)options.VectorRasterizationOptions, options, pageIndex, this, imageSize);
            } else {
                size = imageSize;
            }
            // An empty exporter or image size falls through to the unit-based computation instead
            // of returning.
            if (!size.IsEmpty) {
                float scale = size.Width / (options.VectorRasterizationOptions.PageWidth != 0f ? options.VectorRasterizationOptions.PageWidth : imageSize.Width);
                return new System.ValueTuple<ZenviNor.SizeF, ZenviNor.ImageOptions.Margins, float>(size, sizing.Margins, scale);
            }
        }
        if (size.IsEmpty) {
            // A width or height of 0 counts as unset. If either one is set, the explicit path is
            // taken and the other becomes 0 through GetValueOrDefault.
            bool hasWidth = sizing.Width.HasValue && sizing.Width.Value != 0d;
            bool hasHeight = sizing.Height.HasValue && sizing.Height.Value != 0d;
            if (hasWidth || hasHeight) {
                extent = new Vector3D2(sizing.Width.GetValueOrDefault(), sizing.Height.GetValueOrDefault(), sizing.Depth.GetValueOrDefault());
                // Explicit sizes are read in the exporter's unit, or as Unitless when there is no
                // exporter.
                sourceUnit = exporter != null ? exporter.GetUnitType(options) : ZenviNor.ImageOptions.UnitType.Unitless;
            } else {
                // Without explicit sizes, the page's bounding extent is used in the source image's
                // own unit for that page.
                extent = GetDrawingSize(pageIndex, options);
                sourceUnit = GetSourceImage().GetUnitType(pageIndex);
            }
            margins = null;
            if (sizing.Margins != null) {
                // The margins are copied because ScaleAndPad overwrites them in place. Passing
                // sizing.Margins directly would rescale the caller's settings on every call.
                margins = new ZenviNor.ImageOptions.Margins();
                margins.Top = sizing.Margins.Top;
                margins.Bottom = sizing.Margins.Bottom;
                margins.Left = sizing.Margins.Left;
                margins.Right = sizing.Margins.Right;
            }
            ZenviNor.ImageOptions.UnitType inputUnit;
            // Override settings take precedence over the detected units for the source, output and
            // margins.
            if (!sizing.OverrideSourceUnitType.HasValue) {
                inputUnit = sourceUnit;
            } else {
                inputUnit = sizing.OverrideSourceUnitType.Value;
            }
            if (!sizing.OverrideOutputUnitType.HasValue) {
                outputUnit = exporter != null ? exporter.GetUnitType(options) : ZenviNor.ImageOptions.UnitType.Unitless;
            } else {
                outputUnit = sizing.OverrideOutputUnitType.Value;
            }
            ZenviNor.ImageOptions.UnitType marginsUnit;
            if (!sizing.MarginsUnitType.HasValue) {
                marginsUnit = exporter != null ? exporter.GetUnitType(options) : ZenviNor.ImageOptions.UnitType.Unitless;
            } else {
                marginsUnit = sizing.MarginsUnitType.Value;
            }
            // The drawing extent is converted to output units and multiplied by SourceScaling.
            // Margins are converted without SourceScaling. For example, a factor of 10 with
            // SourceScaling 0.5 scales the extent by 5.
            double scaleFactor = UnitConverter4.GetConversionFactor(inputUnit, outputUnit) * sizing.SourceScaling;
            double marginsFactor = UnitConverter4.GetConversionFactor(marginsUnit, outputUnit);
            return ScaleAndPad(extent.GetX(), extent.GetY(), extent.GetZ(), margins, scaleFactor, marginsFactor, true);
        }
        return new System.ValueTuple<ZenviNor.SizeF, ZenviNor.ImageOptions.Margins, float>(size, sizing.Margins, 1f);
    }
    /// <summary>
    /// The default uses the whole image dimensions for every page; subclasses can return per-page
    /// sizes.
    /// </summary>
    protected virtual ZenviNor.SizeF GetImageSize(ZenviNor.Image image, ZenviNor.ImageOptions.CadRasterizationOptions rasterizationOptions, int pageIndex) {
        return new ZenviNor.SizeF(image.Width, image.Height, (float)image.Depth);
    }
    /// <summary>
    /// Multiplies all three dimensions by scale, then converts margins with marginsScale and
    /// truncates them to int. When addMargins is true, horizontal margins are added to the width
    /// and vertical margins to the height; depth gets none. The returned scale is always 1.
    /// </summary>
    protected System.ValueTuple<ZenviNor.SizeF, ZenviNor.ImageOptions.Margins, float> ScaleAndPad(double width, double height, double depth, ZenviNor.ImageOptions.Margins margins, double scale, double marginsScale, bool addMargins) {
        width *= scale;
        height *= scale;
        depth *= scale;
        if (margins != null) {
            // The int cast truncates toward zero. For example, a margin of 10 at scale 2.54
            // becomes 25.
            margins.Right = (int)(marginsScale * margins.Right);
            margins.Left = (int)(marginsScale * margins.Left);
            margins.Top = (int)(marginsScale * margins.Top);
            margins.Bottom = (int)(marginsScale * margins.Bottom);
            if (addMargins) {
                width += margins.Right + margins.Left;
                height += margins.Top + margins.Bottom;
            }
        }
        // Shrinks all dimensions by the same factor so the area drops to the pixel limit while the
        // aspect ratio stays the same. For example, 2000×1000 with a limit of 500000 gives factor
        // sqrt(4) = 2, which yields 1000×500.
        if (GetMaxPixels() > 0 && width * height > GetMaxPixels()) {
            float factor = (float)System.Math.Sqrt(width * height / GetMaxPixels());
            width /= factor;
            height /= factor;
            depth /= factor;
        }
        return new System.ValueTuple<ZenviNor.SizeF, ZenviNor.ImageOptions.Margins, float>(new ZenviNor.SizeF((float)width, (float)height, (float)depth), margins, 1f);
    }
    /// <summary>
    /// Prepares the whole root over the full double range, so bounds clip nothing. The Winding
    /// backend, or a root translation beyond 1.3e8 on either axis, selects Unlimited mode. Any
    /// other case uses Limited mode with a 1.3e6 threshold.
    /// </summary>
    private void FinalizeLayout(VisitableNode2 root, bool exportLayers) {
        bool hugeOffset = false;
        if (root.GetCurrent() != null) {
            if (System.Math.Abs(root.GetCurrent().GetOffsetX()) > 1.3e+08 || System.Math.Abs(root.GetCurrent().GetOffsetY()) > 1.3e+08) {
                hugeOffset = true;
            }
        }
        Vector3D2 min = new Vector3D2(double.MinValue, double.MinValue);
        Vector3D2 max = new Vector3D2(double.MaxValue, double.MaxValue);
        if (renderBackend == FillMode.Winding | hugeOffset) {
            root.Prepare(min, max, null, 0d, null, true, RenderMode5.Unlimited, double.MaxValue, exportLayers);
            return;
        }
        root.Prepare(min, max, null, 0d, null, true, RenderMode5.Limited, 1.3e+06, exportLayers);
    }
    /// <summary>
    /// Builds an extra transform for the page node from the borders and margins, expressed in
    /// drawing units. Dividing by the root's axis scale turns output distances into drawing units.
    /// For example, BorderX 10 with a scale of 2 gives a shift of 5. Returns null when the root
    /// transform is null or when there are neither borders nor usable margins.
    /// </summary>
    private Transform2 CreateMarginTransform(Transform2 transform, float pageWidth, float pageHeight, double marginsScale) {
        if (transform == null) {
            return null;
        }
        Transform2 result;
        double widthRatio, heightRatio, horizontalMargins;
        double m11 = transform.GetM11();
        double m21 = transform.GetM21();
        double m12 = transform.GetM12();
        double m22 = transform.GetM22();
        // Axis scales are the lengths of the matrix columns, so they stay correct when the root
        // transform contains rotation.
        double scaleX = System.Math.Sqrt(m11 * m11 + m21 * m21);
        double scaleY = System.Math.Sqrt(m22 * m22 + m12 * m12);
        result = null;
        if (GetRasterizationOptions().BorderX != 0f || GetRasterizationOptions().BorderY != 0f) {
            result = new Transform2();
            // The Y shift is negated to match the direction of the drawing's Y axis in this
            // transform.
            result.Translate(GetRasterizationOptions().BorderX / scaleX, -GetRasterizationOptions().BorderY / scaleY);
        }
        if (GetRasterizationOptions().Margins != null) {
            horizontalMargins = GetRasterizationOptions().Margins.Left + GetRasterizationOptions().Margins.Right;
            double verticalMargins = GetRasterizationOptions().Margins.Top + GetRasterizationOptions().Margins.Bottom;
            horizontalMargins *= marginsScale;
            double scaledVerticalMargins = verticalMargins * marginsScale;
            // Ratios are taken against the page size including borders. For example, margins of
            // 100 and 100 on a 1000-wide page give widthRatio 0.2.
            widthRatio = horizontalMargins / pageWidth;
            heightRatio = scaledVerticalMargins / pageHeight;
            // If the margins would take the whole page on either axis, no margin transform is
            // built and only the border shift applies. Otherwise the border shift is appended to
            // the margin transform.
            if (widthRatio < 1d && heightRatio < 1d) {
                Transform2 border = result;
                result = new Transform2();
                // The effective scale after shrinking. With scaleX 2 and widthRatio 0.2 this gives
                // 1.6, so a left margin of 100 becomes a shift of 62.5 drawing units.
                double scaledWidth = scaleX * (1d - widthRatio);
                double scaledHeight = scaleY * (1d - heightRatio);
                // The existing X and Y translation of the root is scaled by the margin ratio and
                // expressed in units of the shrunk scale. The result is used to counter the shift
                // that the shrink would otherwise give the drawing.
                double offsetX = widthRatio * transform.GetOffsetX() / scaledWidth;
                double offsetY = heightRatio * transform.GetOffsetY() / scaledHeight;
                result.Scale(1d - widthRatio, 1d - heightRatio);
                result.Translate(-offsetX, offsetY);
                result.Translate(marginsScale * GetRasterizationOptions().Margins.Left / scaledWidth, -marginsScale * GetRasterizationOptions().Margins.Top / scaledHeight);
                if (border != null) {
                    result.Multiply(border, MatrixOrder.Append);
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Also assigns the options as a side effect. The result is the X and Y extent of the page
    /// bounds, and the bounds flag from GetPageBounds is not checked.
    /// </summary>
    public Vector3D2 GetDrawingSize(int pageIndex, ZenviNor.ImageOptions.ImageOptionsBase options) {
        SetOptions2(options);
        Vector3D2 min, max;
        GetPageBounds(pageIndex, out min, out max);
        return new Vector3D2(max.GetX() - min.GetX(), max.GetY() - min.GetY());
    }
    public bool GetUseBackground() {
        return useBackground;
    }
    public void SetUseBackground(bool value) {
        useBackground = value;
    }
    /// <summary>
    /// The base renderer never reports itself empty; AppendPages uses this value with the
    /// skip-empty-pages option.
    /// </summary>
    public virtual bool IsEmpty() {
        return false;
    }
    /// <summary>
    /// Prepares the geometry for one page, and must run before CreatePage and the tree setup in
    /// Initialize. It takes the options and their token. It fills a zero page size from the bounds,
    /// sizes the page container including borders, and computes the clip window. It builds the
    /// fitted root transform and margin transform, restores the page size, and inserts the root at
    /// index 0 of the page container.
    /// </summary>
    public void GetBoundsOut(ZenviNor.ImageOptions.ImageOptionsBase options, int pageIndex, out Vector3D2 clipMin, out Vector3D2 clipMax, out ShapeGroup layoutShape, out Transform2 marginTransform, out Transform2 rootTransform) {
        SetOptions2(options);
        SetCancellationToken(options.CancellationToken);
        Vector3D2 min, max;
        float pageWidth, pageHeight;
        VisitableNode2 root;
        IImageTransformer transformer;
        float depthScale;
        bool pageSizeFromBounds;
        float boundsWidth, boundsHeight, boundsDepth;
        Transform2 clipTransform;
        bool hasBounds = GetPageBounds(pageIndex, out min, out max);
        pageSizeFromBounds = false;
        // If either page dimension is 0, all three are taken from the drawing bounds, with a
        // minimum of 1 each. These values remain on the options after the call, because the later
        // restore writes back the sizes captured after this step.
        if (options.VectorRasterizationOptions.PageWidth == 0f || options.VectorRasterizationOptions.PageHeight == 0f) {
            boundsWidth = (float)(max.GetX() - min.GetX());
            boundsHeight = (float)(max.GetY() - min.GetY());
            boundsDepth = (float)(max.GetZ() - min.GetZ());
            options.VectorRasterizationOptions.PageWidth = boundsWidth > 1f ? boundsWidth : 1f;
            options.VectorRasterizationOptions.PageHeight = boundsHeight > 1f ? boundsHeight : 1f;
            options.VectorRasterizationOptions.PageDepth = boundsDepth > 1f ? boundsDepth : 1f;
            pageSizeFromBounds = true;
        }
        // The options are assigned again after the page size fill so that the following reads see
        // the completed options.
        transformer = options.CreateRenderer();
        SetOptions2(options);
        ZenviNor.Color color = GetRasterizationOptions().BackgroundColor;
        SetBackgroundColor(new ArgbColor3(color.ToArgb()));
        color = GetRasterizationOptions().DrawColor;
        SetDrawColor(new ArgbColor3(color.ToArgb()));
        double marginsScale = GetRasterizationOptions().GetMarginsScale();
        ApplyPenOptions(GetRasterizationOptions().PenOptions);
        // Each border is added on both sides. For example, PageWidth 800 with BorderX 10 gives
        // 820.
        pageWidth = GetRasterizationOptions().PageWidth + GetRasterizationOptions().BorderX * 2f;
        pageHeight = GetRasterizationOptions().PageHeight + GetRasterizationOptions().BorderY * 2f;
        float pageDepth = GetRasterizationOptions().PageDepth + GetRasterizationOptions().BorderX * 2f;
        // With an explicit page depth and a drawing that has depth, width and height are scaled by
        // the ratio of page depth to drawing depth. This does not apply when the size was just
        // filled from bounds.
        if (GetRasterizationOptions().PageDepth != 0f && !pageSizeFromBounds && (float)(max.GetZ() - min.GetZ()) != 0f) {
            depthScale = pageDepth / (float)(max.GetZ() - min.GetZ());
            if (depthScale != 0f) {
                pageWidth *= depthScale;
                pageHeight *= depthScale;
            }
        }
        // The page container uses the bordered and rotated size. The viewport below uses the plain
        // page size and feeds only the clip window.
        SetPages(transformer.Apply(options.Rotation, pageWidth, pageHeight));
        ToleranceValue viewport = transformer.Apply(options.Rotation, GetRasterizationOptions().PageWidth, GetRasterizationOptions().PageHeight);
        ShapeGroup clipShape = null;
        clipTransform = null;
        // This call may divide PageWidth and PageHeight by RelativeScale. CreateRootNode therefore
        // fits the drawing to the enlarged page, and RestorePageSize undoes the enlargement
        // afterwards.
        bool hasRelativeViewport = ComputeRelativeViewport(options, viewport, out clipMin, out clipMax);
        ShapeGroup computedLayout;
        root = CreateRootNode(transformer, options, pageIndex, hasBounds, min, max, out computedLayout);
        if (hasRelativeViewport) {
            CreateClipRegion(options, root.GetCurrent(), clipMin, clipMax, out clipShape, out clipTransform);
        }
        layoutShape = computedLayout;
        // The margin transform is derived from the root's fit transform and the bordered page
        // size.
        marginTransform = CreateMarginTransform(root.GetCurrent(), pageWidth, pageHeight, marginsScale);
        RestorePageSize(options);
        // Cloned so that appending the clip shift leaves the root's own transform unchanged.
        // Initialize prepares the page with that unchanged transform before switching the root to
        // this clone.
        rootTransform = root.GetCurrent().Clone();
        if (GetOptions() != null) {
            if (clipTransform != null) {
                rootTransform.Multiply(clipTransform, MatrixOrder.Append);
            }
            // When the page container is null, the root is not inserted, but the out values are
            // still returned.
            GetOptions().InsertChild(0, root);
        }
    }
    /// <summary>
    /// Adds the watermark to the page container and returns the node it appended. Returns null when
    /// nothing was appended, which happens when AddWatermark's image condition does not hold.
    /// </summary>
    public NodeBase5 CreateCanvas(ZenviNor.ImageOptions.ImageOptionsBase options) {
        ZenviNor.Color color = GetRasterizationOptions().BackgroundColor;
        ArgbColor3 background = new ArgbColor3(color.ToArgb());
        string rendererName = GetType().Name;
        int count = GetOptions().ChildCount();
        AddWatermark(GetOptions(), GetSourceImage(), background, rendererName);
        if (GetOptions().ChildCount() <= count) {
            return null;
        }
        return GetOptions()[GetOptions().ChildCount() - 1];
    }
    /// <summary>
    /// Builds the root node whose transform maps drawing coordinates to the page. It shifts
    /// negative minimum coordinates to zero, unless Origin3D is set. It then either fits and
    /// centers the drawing with a uniform zoom, or defers to TryAdjustScale. Rotation is applied
    /// last, with a shift that brings a rotated page back to positive coordinates. The layout shape
    /// from ComputeLayout is passed out for the page node.
    /// </summary>
    private VisitableNode2 CreateRootNode(IImageTransformer transformer, ZenviNor.ImageOptions.ImageOptionsBase options, int pageIndex, bool hasBounds, Vector3D2 min, Vector3D2 max, out ShapeGroup layoutShape) {
        VisitableNode2 root;
        double offsetX = 0d;
        double offsetY = 0d;
        double scaleZ, scaleX, scaleY;
        Vector3D2 pageSize;
        Transform2 rotation;
        bool hasOrigin;
        double offsetZ = 0d;
        rotation = transformer.Apply(options.Rotation);
        root = new VisitableNode2();
        root.SetCurrent(new Transform2());
        pageSize = new Vector3D2((double)GetRasterizationOptions().PageWidth, (double)GetRasterizationOptions().PageHeight);
        // A FlippedY orientation adds a Y mirror to the rotation, so the page size and the final
        // transform are flipped as well.
        if (GetPageOrientation() == ImageFormatKind2.FlippedY) {
            rotation.Multiply(new Transform2(1d, 0d, 0d, -1d, 0d, 0d));
        }
        pageSize = rotation.TransformPoint(pageSize);
        scaleMethod = GetRasterizationOptions().ScaleMethod;
        // Subclasses may change the bounds here. All fitting below uses the adjusted min and max.
        layoutShape = ComputeLayout(pageIndex, ref min, ref max);
        // A negative minimum is moved to zero. For example, minX -50 gives offsetX 50.
        if (min.GetX() < 0d) {
            offsetX += System.Math.Abs(min.GetX());
        }
        if (min.GetY() < 0d) {
            offsetY += System.Math.Abs(min.GetY());
        }
        hasOrigin = false;
        // Any non-zero origin component cancels the negative-minimum shift on every axis,
        // including Z.
        if (Origin3D.X != 0d || Origin3D.Y != 0d || Origin3D.Z != 0d) {
            hasOrigin = true;
            offsetX -= System.Math.Abs(min.GetX());
            offsetY -= System.Math.Abs(min.GetY());
            offsetZ -= System.Math.Abs(min.GetZ());
        }
        // For layouts after the first, automatic layout scaling sets the scale method to
        // ShrinkToFit or GrowToFit. This forces the fitting branch below even when ScaleMethod was
        // None, as long as bounds exist.
        if (GetRasterizationOptions().AutomaticLayoutsScaling & hasBounds && pageIndex > 0) {
            scaleX = GetRasterizationOptions().PageWidth / (max.GetX() - min.GetX());
            scaleY = GetRasterizationOptions().PageHeight / (max.GetY() - min.GetY());
            // Without a page depth, scaleZ is double.MaxValue so that it never becomes the
            // smallest scale.
            scaleZ = GetRasterizationOptions().PageDepth != 0f ? GetRasterizationOptions().PageDepth / (max.GetZ() - min.GetZ()) : double.MaxValue;
            zoom = GetRasterizationOptions().Zoom * MinIgnoringNaN(scaleX, scaleY, scaleZ);
            scaleMethod = zoom <= 1d ? ZenviNor.FileFormats.Cad.ScaleType.ShrinkToFit : ZenviNor.FileFormats.Cad.ScaleType.GrowToFit;
        }
        // A page without bounds is never fitted, whatever the options request.
        if (!hasBounds) {
            scaleMethod = ZenviNor.FileFormats.Cad.ScaleType.None;
        }
        double fittedZoom, translateX, translateY;
        // Drawings whose maximum X or Y reaches 50000 take the alternative zoom computation below.
        bool isLargeDrawing = max.GetX() >= 50000d || max.GetY() >= 50000d;
        if (scaleMethod != ZenviNor.FileFormats.Cad.ScaleType.None) {
            scaleX = GetRasterizationOptions().PageWidth / (max.GetX() - min.GetX());
            scaleY = GetRasterizationOptions().PageHeight / (max.GetY() - min.GetY());
            scaleZ = GetRasterizationOptions().PageDepth != 0f ? GetRasterizationOptions().PageDepth / (max.GetZ() - min.GetZ()) : double.MaxValue;
            // A zero-size extent divides to infinity or NaN. Scales of 1 are then used instead, so
            // the drawing is drawn unscaled rather than with a broken transform.
            if (double.IsInfinity(scaleX) || double.IsInfinity(scaleY) || double.IsNaN(scaleX) || double.IsNaN(scaleY)) {
                scaleX = 1d;
                scaleY = 1d;
                scaleZ = 1d;
                scaleMethod = ZenviNor.FileFormats.Cad.ScaleType.ShrinkToFit;
            }
            // A zero or NaN scaleZ is replaced by the page depth or by the larger of scaleX and
            // scaleY. Either way it cannot pull the minimum to zero or NaN.
            if (scaleZ == 0d || double.IsNaN(scaleZ)) {
                if (GetRasterizationOptions().PageDepth != 0f) {
                    scaleZ = GetRasterizationOptions().PageDepth;
                } else {
                    scaleZ = System.Math.Max(scaleX, scaleY);
                }
            }
            // Example: page 800×600, drawing 400×200, Zoom 1 and no depth give scaleX 2, scaleY 3
            // and scaleZ MaxValue. The zoom is 2, so the method becomes GrowToFit.
            zoom = GetRasterizationOptions().Zoom * MinIgnoringNaN(scaleX, scaleY, scaleZ);
            scaleMethod = zoom <= 1d ? ZenviNor.FileFormats.Cad.ScaleType.ShrinkToFit : ZenviNor.FileFormats.Cad.ScaleType.GrowToFit;
            double largeScaleX, largeScaleY, largeScaleZ;
            if (scaleMethod == ZenviNor.FileFormats.Cad.ScaleType.ShrinkToFit && zoom <= 1d || scaleMethod == ZenviNor.FileFormats.Cad.ScaleType.GrowToFit && zoom >= 1d) {
                // The zoom is applied only when it is positive, finite and not NaN. Otherwise the
                // root keeps its identity scale.
                if (zoom > double.Epsilon && !double.IsNaN(zoom) && !double.IsInfinity(zoom)) {
                    // For large drawings, the fit is measured from the page origin to the maximum
                    // plus the offset, instead of over the extent. The larger of the two zooms
                    // wins, but shrinking never ends above 1. For example, a zoom of 0.4 and a
                    // fitted zoom of 1.5 under ShrinkToFit give 1.
                    if (isLargeDrawing) {
                        largeScaleX = GetRasterizationOptions().PageWidth / (max.GetX() + offsetX);
                        largeScaleY = GetRasterizationOptions().PageHeight / (max.GetY() + offsetY);
                        largeScaleZ = GetRasterizationOptions().PageDepth != 0f ? GetRasterizationOptions().PageDepth / (max.GetZ() + offsetZ) : double.MaxValue;
                        fittedZoom = GetRasterizationOptions().Zoom * MinIgnoringNaN(largeScaleX, largeScaleY, largeScaleZ);
                        if (fittedZoom > zoom) {
                            zoom = scaleMethod == ZenviNor.FileFormats.Cad.ScaleType.ShrinkToFit && fittedZoom > 1d ? 1d : fittedZoom;
                        }
                    }
                    root.GetCurrent().Scale(zoom, zoom);
                }
            }
            double drawingHeight = max.GetY() - min.GetY();
            double drawingWidth = max.GetX() - min.GetX();
            Transform2 current = root.GetCurrent();
            // Each effective scale is the magnitude of the first matrix entry above about 1e-4 for
            // that axis, falling back to zoom when both entries are negligible.
            double effectiveScaleY = System.Math.Abs(current.GetM21()) <= 9.999999747378752e-05 ? System.Math.Abs(current.GetM22()) <= 9.999999747378752e-05 ? zoom : System.Math.Abs(current.GetM22()) : System.Math.Abs(current.GetM21());
            double effectiveScaleX = System.Math.Abs(current.GetM11()) <= 9.999999747378752e-05 ? System.Math.Abs(current.GetM12()) <= 9.999999747378752e-05 ? zoom : System.Math.Abs(current.GetM12()) : System.Math.Abs(current.GetM11());
            double scaledHeight = drawingHeight * effectiveScaleY;
            double scaledWidth = drawingWidth * effectiveScaleX;
            // Half of the unused page space on each axis is converted to drawing units and added
            // to the offset, which centers the drawing. For example, page height 600, drawing
            // height 200 and zoom 2 give marginY 100 and add 50 to offsetY.
            double marginY = 0.5 * (GetRasterizationOptions().PageHeight - scaledHeight);
            double marginX = 0.5 * (GetRasterizationOptions().PageWidth - scaledWidth);
            offsetX += marginX / effectiveScaleX;
            offsetY += marginY / effectiveScaleY;
            // Without an origin, a positive minimum is subtracted so that the drawing's lower
            // corner starts at zero before centering.
            if (!hasOrigin) {
                if (min.GetX() > 0d) {
                    offsetX -= min.GetX();
                }
                if (min.GetY() > 0d) {
                    offsetY -= min.GetY();
                }
            }
            // With an origin and preserveOffset, the absolute minimum is added back, which cancels
            // the subtraction made when the origin was detected.
            if (hasOrigin && GetPreserveOffset()) {
                offsetX += System.Math.Abs(min.GetX());
                offsetY += System.Math.Abs(min.GetY());
            }
        } else {
            // With fitting off, the subclass may supply a zoom and offsets. The scale is applied
            // only when it returns true.
            if (TryAdjustScale(ref zoom, ref offsetX, ref offsetY)) {
                root.GetCurrent().Scale(zoom, zoom);
            }
            // With an origin, the absolute minimum is added back here as well.
            if (hasOrigin) {
                offsetX += System.Math.Abs(min.GetX());
                offsetY += System.Math.Abs(min.GetY());
            }
        }
        // An infinite offset would make the whole transform unusable, so it is reset to 0.
        if (double.IsInfinity(offsetX)) {
            offsetX = 0d;
        }
        if (double.IsInfinity(offsetY)) {
            offsetY = 0d;
        }
        root.GetCurrent().Translate(offsetX, offsetY);
        translateX = 0d;
        translateY = 0d;
        // Rotation can turn the page size negative on an axis. The rotation is then followed by a
        // shift of that amount. For example, a rotated size of (-600, 800) gives a shift of 600 on
        // X.
        if (pageSize.GetX() < 0d) {
            translateX = -pageSize.GetX();
        }
        if (pageSize.GetY() < 0d) {
            translateY = -pageSize.GetY();
        }
        rotation.Translate(translateX, translateY, MatrixOrder.Append);
        // Appending puts the rotation after the scale and centering translation already on the
        // root.
        root.GetCurrent().Multiply(rotation, MatrixOrder.Append);
        return root;
    }
    /// <summary>
    /// Returns the smallest of the three values that are not NaN, or 1 when all three are NaN. For
    /// example, (NaN, 3, 2) gives 2.
    /// </summary>
    private double MinIgnoringNaN(double first, double second, double third) {
        double result = double.NaN;
        if (!double.IsNaN(first)) {
            if (double.IsNaN(result)) {
                result = first;
            } else {
                result = System.Math.Min(result, first);
            }
        }
        if (!double.IsNaN(second)) {
            if (double.IsNaN(result)) {
                result = second;
            } else {
                result = System.Math.Min(result, second);
            }
        }
        if (!double.IsNaN(third)) {
            if (double.IsNaN(result)) {
                result = third;
            } else {
                result = System.Math.Min(result, third);
            }
        }
        if (double.IsNaN(result)) {
            result = 1d;
        }
        return result;
    }
    /// <summary>
    /// Hook that may change the bounds by reference and return a shape for the page node; the base
    /// returns null and leaves the bounds as they are.
    /// </summary>
    protected virtual ShapeGroup ComputeLayout(int pageIndex, ref Vector3D2 min, ref Vector3D2 max) {
        return null;
    }
    /// <summary>
    /// Hook used only when no fit method applies. Returning true makes CreateRootNode apply the
    /// scale it set.
    /// </summary>
    protected virtual bool TryAdjustScale(ref double scale, ref double offsetX, ref double offsetY) {
        return false;
    }
    /// <summary>
    /// Returning FlippedY makes CreateRootNode mirror the Y axis.
    /// </summary>
    protected virtual ImageFormatKind2 GetPageOrientation() {
        return ImageFormatKind2.Default;
    }
    public virtual void AddFailure(string message, ZenviNor.ImageOptions.RenderErrorCode errorCode) {
        renderResult.Failures.Add(new ZenviNor.ImageOptions.RenderResult(message, errorCode));
    }
    /// <summary>
    /// Invokes the result callback if one is set, then disposes the resource cache once. Later
    /// calls skip disposal because the field is null.
    /// </summary>
    public virtual void CompleteRendering(ZenviNor.ImageOptions.CadRasterizationOptions rasterizationOptions) {
        if (rasterizationOptions.RenderResult != null) {
            rasterizationOptions.RenderResult.Invoke(renderResult);
        }
        if (resourceCache != null) {
            resourceCache.Dispose();
            resourceCache = null;
        }
    }
    /// <summary>
    /// Hangs the page under the root and adds watermarks. If the renderer is empty, skipping empty
    /// pages is on and drawing is not suppressed, the page is not attached, but the watermarks are
    /// still added. If the page is empty, no layouts were requested and the page container has no
    /// children, the page container is cleared and no watermark is added.
    /// </summary>
    internal void AppendPages(VisitableNode2 page, VisitableNode2 root, ZenviNor.ImageOptions.ImageOptionsBase options) {
        string rendererName = GetType().Name;
        if (!IsEmpty() || (!options.SkipEmptyPages() || IsDrawingSuppressed())) {
            if (page != null && (page.ChildCount() > 0 || GetRasterizationOptions().Layouts != null && GetRasterizationOptions().Layouts.Length != 0) || GetOptions() != null && GetOptions().ChildCount() > 0) {
                root.AddChild(page);
            } else {
                SetPages(null);
                return;
            }
        }
        if (!IsDrawingSuppressed()) {
            NodeBase5 watermark;
            // A user watermark is built as a tiled text node and added under the root, after the
            // page.
            if (!string.IsNullOrEmpty(options.UserWatermarkText)) {
                watermark = CreateText(GetOptions(), root, GetRasterizationOptions().BackgroundColor, options.UserWatermarkColor, options.UserWatermarkText);
                root.AddChild(watermark);
            }
            // AddWatermark decides from the source image whether to add anything.
            ZenviNor.Color color = GetRasterizationOptions().BackgroundColor;
            ArgbColor3 background = new ArgbColor3(color.ToArgb());
            AddWatermark(GetOptions(), GetSourceImage(), background, rendererName);
        }
    }
    /// <summary>
    /// Builds a node with a 45-degree grid of repeated text over the page. The node carries the
    /// inverse of the root transform, so its content is placed in page coordinates even though it
    /// sits under the root. For an 800×600 page, the diagonal value is 801 and the font size is 600
    /// / 40 = 15.
    /// </summary>
    public NodeBase5 CreateText(ToleranceValue pageSet, VisitableNode2 root, ZenviNor.Color backgroundColor, ZenviNor.Color watermarkColor, string text) {
        TextShape textShape;
        VisitableNode2 watermark = new VisitableNode2();
        if (root.GetCurrent() != null) {
            watermark.SetCurrent(root.GetCurrent().CreateInverse());
        }
        int diagonal;
        ArgbColor3 textColor;
        int row, column;
        ShapeGroup group = new ShapeGroup();
        watermark.AddChild(group);
        Transform2 rotation = new Transform2();
        // The larger page dimension plus 1, truncated to int, sizes the rotated grid so that it
        // still covers the page corners after rotation.
        diagonal = (int)(pageSet.GetScale() < pageSet.GetOffset() ? pageSet.GetOffset() : pageSet.GetScale()) + 1;
        rotation.RotateAt(45d, new Vector3D2((double)(pageSet.GetScale() / 2f), (double)(pageSet.GetOffset() / 2f)));
        rotation.Translate((double)(-diagonal * 0.75f + pageSet.GetScale() / 2f), (double)(-diagonal * 0.75f + pageSet.GetOffset() / 2f));
        group.SetCurrent(rotation);
        float fontSize = (pageSet.GetRoundedScale() < pageSet.GetRoundedOffset() ? pageSet.GetRoundedScale() : pageSet.GetRoundedOffset()) / 40;
        TextLayout5 layout = TextLayoutHelper.LoadFont(ResourceStrings2.GetString(-923316577), null, text, false, false, false);
        TextFont2 font = new TextFont2(fontSize, layout.GetOptions(), layout);
        textColor = ArgbColor3.Black;
        if (watermarkColor != ZenviNor.Color.Empty) {
            textColor = new ArgbColor3(watermarkColor.ToArgb());
        } else if (0.2989 * backgroundColor.R + 0.587 * backgroundColor.G + 0.114 * backgroundColor.B < 127d) {
            textColor = ArgbColor3.White;
        }
        Vector3D2 start;
        Transform2 translation;
        int columns, rows;
        Vector3D2 position;
        ShapeGroup glyphs;
        FloatPoint textSize = font.MeasureSize(text);
        // Columns are spaced 1.5 text widths apart and rows 4 text heights apart. For example,
        // diagonal 801, width 100 and height 15 give 9 columns and floor(1201.5 / 60) = 20 rows.
        columns = (int)System.Math.Ceiling(diagonal * 1.5 / (textSize.GetX() * 1.5));
        rows = (int)(diagonal * 1.5 / (textSize.GetY() * 4f));
        start = new Vector3D2(0d, (double)textSize.GetY());
        for (row = 0; row < rows; row++) {
            for (column = 0; column < columns; column++) {
                position = new Vector3D2(start.GetX() + textSize.GetX() * 1.5 * column, start.GetY() + textSize.GetY() * 4f * row);
                textShape = new TextShape(font, textColor, textColor, position, text, new FloatPoint(0f, 0f), 0f);
                glyphs = ShapeGroup.FromTextSource(textShape);
                translation = new Transform2();
                translation.Translate(textShape.GetPosition().GetX(), textShape.GetPosition().GetY());
                group.AddChild(TransformShapes(glyphs, translation, new PenSettings(textShape.GetLocation()), new SolidFill(((SolidFill)textShape.GetLocation()).GetShape())));
            }
        }
        // Prepared over the page rectangle with the root's transform, in the default mode and
        // without exporting layers.
        watermark.Prepare(new Vector3D2(0d, 0d), new Vector3D2((double)pageSet.GetScale(), (double)pageSet.GetOffset()), root.GetCurrent(), 0d, null, true, RenderMode5.Default, double.MaxValue, false);
        return watermark;
    }
    /// <summary>
    /// Rebuilds glyph outlines with each glyph's own transform followed by offset, and gives every
    /// group the given pen and brush. Straight points are gathered into runs. At each Bezier
    /// segment the pending run is closed, the curve is added with transformed control points, and
    /// its end point starts the next run, so the pieces stay connected. Every rebuilt path is
    /// marked closed.
    /// </summary>
    private ShapeGroup TransformShapes(ShapeGroup source, Transform2 offset, PenSettings pen, Brush3 brush) {
        System.Collections.Generic.List<Vector3D2> points;
        Transform2 transform;
        int segmentIndex;
        BezierSegment bezier;
        PathGeometry3 sourcePath, path;
        CubicCurve curve;
        ShapeGroup result = new ShapeGroup();
        result.SetPen(pen);
        result.SetBrush(brush);
        for (int glyphIndex = 0; glyphIndex < source.ChildCount(); glyphIndex++) {
            ShapeGroup glyph;
            int pathIndex;
            // The casts assume that the source holds ShapeGroup glyphs whose children are
            // PathGeometry3 paths; any other child type throws InvalidCastException.
            ShapeGroup sourceGlyph = (ShapeGroup)source[glyphIndex];
            transform = sourceGlyph.GetCurrent().Clone();
            transform.Multiply(offset, MatrixOrder.Append);
            glyph = new ShapeGroup();
            glyph.SetPen(pen);
            glyph.SetBrush(brush);
            for (pathIndex = 0; pathIndex < sourceGlyph.ChildCount(); pathIndex++) {
                sourcePath = (PathGeometry3)sourceGlyph[pathIndex];
                path = new PathGeometry3();
                path.SetClosed(true);
                points = new System.Collections.Generic.List<Vector3D2>();
                for (segmentIndex = 0; segmentIndex < sourcePath.ChildCount(); segmentIndex++) {
                    if (sourcePath[segmentIndex] is PointSequence3) {
                        foreach (Vector3D2 point in ((PointSequence3)sourcePath[segmentIndex]).GetPoints()) {
                            points.Add(transform.TransformPoint(point));
                        }
                    }
                    if (sourcePath[segmentIndex] is BezierSegment) {
                        bezier = (BezierSegment)sourcePath[segmentIndex];
                        curve = bezier.GetCurve();
                        // The curve's start point ends the pending run first, so the straight part
                        // reaches the curve. A run is added only when it has at least two points.
                        points.Add(transform.TransformPoint(curve.GetStartPoint()));
                        if (points.Count > 1) {
                            path.AddChild(new PointSequence3(points.ToArray()));
                        }
                        points.Clear();
                        points.Add(transform.TransformPoint(curve.GetStartPoint()));
                        points.Add(transform.TransformPoint(curve.GetStartHandle()));
                        points.Add(transform.TransformPoint(curve.GetEndHandle()));
                        points.Add(transform.TransformPoint(curve.GetEndPoint()));
                        path.AddChild(new BezierSegment(points.ToArray()));
                        points.Clear();
                        points.Add(transform.TransformPoint(curve.GetEndPoint()));
                    }
                }
                // The trailing run after the last curve is flushed the same way, and single
                // leftover points are dropped.
                if (points.Count > 1) {
                    path.AddChild(new PointSequence3(points.ToArray()));
                }
                glyph.AddChild(path);
            }
            result.AddChild(glyph);
        }
        return result;
    }
    /// <summary>
    /// Adds a boxed text block and dashed page diagonals to the page container, but only when
    /// SizeCalculator2 reports the image as default. Otherwise it adds nothing. The text uses three
    /// resource lines, the last formatted with the current year. For Custom images with an embedded
    /// buffer, the lines, font, size, box and alignment come from that buffer instead.
    /// </summary>
    private void AddWatermark(ToleranceValue pageSet, ZenviNor.Image image, ArgbColor3 background, string rendererName) {
        string[] lines;
        float textHeight, textWidth;
        BitmapBuffer buffer;
        int lineIndex;
        float dashLength;
        TextFont2 font;
        ArgbColor3 textColor;
        ShapeGroup crossLinesShadow;
        int textByteIndex, fontByteIndex;
        ShapeGroup watermark;
        Vector3D2[] positions;
        ShapeGroup crossLines;
        int shapeIndex;
        TextShape textShape;
        int verticalAlignment, plainLineIndex;
        float fontSize;
        int horizontalAlignment;
        byte[] encodedText, encodedFontName;
        float verticalOffset;
        ArgbColor3 fillColor;
        ShapeGroup frame;
        string fontName;
        byte[] decodedText, decodedFontName;
        string fontFamily;
        float lineWidth;
        Vector3D2 topLeft, bottomRight, bottomLeft, topRight;
        PathGeometry3 firstLine, secondLine, firstShadowLine, secondShadowLine;
        Transform2 translation;
        ByteFlags flags = ImageRootResolver.GetRootImageOf(image);
        if (SizeCalculator2.GetInstance().IsDefault(image)) {
            fontSize = pageSet.GetOffset() / 30f;
            if (pageSet.GetOffset() < 300f) {
                fontSize = pageSet.GetOffset() / 30f;
            }
            lines = new string[3];
            lines[0] = ResourceStrings2.GetString(-923316490);
            lines[1] = ResourceStrings2.GetString(-923316529);
            int year = System.DateTime.Now.Year;
            lines[2] = string.Format(ResourceStrings2.GetString(-923316576), year.ToString(ResourceStrings2.GetString(-923316585)));
            fontName = ResourceStrings2.GetString(-923316577);
            verticalAlignment = 1;
            textWidth = 0f;
            textHeight = 0f;
            horizontalAlignment = 1;
            if (flags == ByteFlags.Custom) {
                buffer = ImageRootResolver.ReadBuffer(image.GetEmbeddedInfo());
                if (buffer != null) {
                    encodedText = buffer.Pixels;
                    decodedText = new byte[encodedText.Length];
                    for (textByteIndex = 0; textByteIndex < encodedText.Length; textByteIndex++) {
                        // Each byte is XORed with a constant and truncated to a byte. The result
                        // is read as UTF-8 and split on Environment.NewLine into the lines.
                        decodedText[textByteIndex] = (byte)(encodedText[textByteIndex] ^ 49091);
                    }
                    lines = System.Text.Encoding.UTF8.GetString(decodedText).Split(new string[]{System.Environment.NewLine}, System.StringSplitOptions.None);
                    fontSize = buffer.FontSize;
                    encodedFontName = buffer.FontNameData;
                    decodedFontName = new byte[encodedFontName.Length];
                    for (fontByteIndex = 0; fontByteIndex < encodedFontName.Length; fontByteIndex++) {
                        decodedFontName[fontByteIndex] = (byte)(encodedFontName[fontByteIndex] ^ 49091);
                    }
                    fontName = System.Text.Encoding.UTF8.GetString(decodedFontName);
                    // The buffer's Depth and Stride fields carry the vertical and horizontal
                    // alignment codes, and its Width and Height carry the text box size.
                    verticalAlignment = buffer.Depth;
                    textWidth = buffer.Width;
                    textHeight = buffer.Height;
                    horizontalAlignment = buffer.Stride;
                }
            }
            fontFamily = string.Empty;
            // On Unix a specific font family from the resources is passed to font creation; on
            // other platforms the family is empty.
            if (RuntimeHelper.GetPlatform() == PlatformKind.Unix) {
                fontFamily = ResourceStrings2.GetString(-923310958);
            }
            font = FontRegistry2.GetInstance().CreateFont(fontName, fontSize, FontStyle3.Regular, fontFamily);
            ShapeGroup glyphs;
            // The height of the first line is used as the line height for every line.
            FloatPoint lineSize = font.MeasureSize(lines[0]);
            // When the box size is missing or near zero, it is measured: the widest line, and the
            // tallest line times the line count. Padding is then added, using five times the width
            // of a measured resource string and once its height.
            if (textWidth < 0.0001f || textHeight < 0.0001f) {
                foreach (string line in lines) {
                    FloatPoint size = font.MeasureSize(line);
                    textWidth = System.Math.Max(size.GetX(), textWidth);
                    textHeight = System.Math.Max(size.GetY(), textHeight);
                }
                textHeight *= lines.Length;
                FloatPoint padding = font.MeasureSize(ResourceStrings2.GetString(-923306869));
                textWidth += padding.GetX() * 5f;
                textHeight += padding.GetY();
            }
            watermark = new ShapeGroup();
            positions = new Vector3D2[lines.Length];
            // Vertical code 1 centers the block in the box and 2 aligns it to the bottom; other
            // values put it at the top. For example, box height 100 with three 20-high lines gives
            // a centered offset of 20. Horizontal code 1 centers each line, 2 right-aligns it and
            // 0 left-aligns it.
            if (verticalAlignment != 0 || horizontalAlignment != 0) {
                verticalOffset = 0f;
                switch (verticalAlignment) {
                case 1:
                    verticalOffset = (textHeight - lineSize.GetY() * lines.Length) / 2f;
                    break;
                case 2:
                    verticalOffset = textHeight - lineSize.GetY() * lines.Length;
                    break;
                }
                Offset2D origin = new Offset2D(0f, lineSize.GetY());
                Offset2D cursor = new Offset2D(origin.GetX(), origin.GetY() + verticalOffset);
                for (lineIndex = 0; lineIndex < lines.Length; lineIndex++) {
                    lineWidth = font.MeasureWidth(lines[lineIndex]);
                    switch (horizontalAlignment) {
                    case 1:
                        float centeredX = (textWidth - lineWidth) / 2f;
                        positions[lineIndex] = new Vector3D2((double)centeredX, (double)cursor.GetY());
                        break;
                    case 2:
                        float rightX = textWidth - lineWidth;
                        positions[lineIndex] = new Vector3D2((double)rightX, (double)cursor.GetY());
                        break;
                    case 0:
                        positions[lineIndex] = new Vector3D2(0d, (double)cursor.GetY());
                        break;
                    }
                    cursor.SetY(cursor.GetY() + lineSize.GetY());
                }
            } else {
                Offset2D origin = new Offset2D(0f, lineSize.GetY());
                Offset2D cursor = new Offset2D(origin.GetX(), origin.GetY());
                for (plainLineIndex = 0; plainLineIndex < lines.Length; plainLineIndex++) {
                    positions[plainLineIndex] = new Vector3D2((double)cursor.GetX(), (double)cursor.GetY());
                    cursor.SetY(cursor.GetY() + lineSize.GetY());
                }
            }
            // Uses the same luminance rule as the user watermark. Dark backgrounds below 127 get
            // white text, and the fill always takes the opposite color.
            double luminance = 0.2989 * background.Red2() + 0.587 * background.Green2() + 0.114 * background.Blue2();
            textColor = ArgbColor3.Black;
            if (luminance < 127d) {
                textColor = ArgbColor3.White;
            }
            fillColor = ArgbColor3.Black;
            if (textColor == ArgbColor3.Black) {
                fillColor = ArgbColor3.White;
            }
            // For an 800×600 page, the diagonal is 1000, giving dashes of about 34.5 and a pen
            // width of about 6.9. The shadow lines use the fill color and the dash length as
            // alignment. They are added before the box and the foreground diagonals, so they draw
            // beneath both.
            if (textWidth > 0f || textHeight > 0f) {
                frame = new ShapeGroup(new PenSettings(textColor));
                frame.SetBrush(new SolidFill(fillColor));
                frame.AddChild(PathGeometry3.FromRectangle(new FloatRect(0f, 0f, textWidth, textHeight)));
                topLeft = new Vector3D2(0d, 0d);
                bottomRight = new Vector3D2((double)pageSet.GetScale(), (double)pageSet.GetOffset());
                bottomLeft = new Vector3D2(0d, (double)pageSet.GetOffset());
                topRight = new Vector3D2((double)pageSet.GetScale(), 0d);
                dashLength = (float)System.Math.Sqrt((double)(pageSet.GetScale() * pageSet.GetScale() + pageSet.GetOffset() * pageSet.GetOffset())) / 29f;
                crossLines = new ShapeGroup(new PenSettings(textColor));
                crossLines.GetPen().SetDashPattern(new float[]{dashLength, dashLength});
                crossLines.GetPen().SetWidth(dashLength / 5f);
                firstLine = new PathGeometry3();
                firstLine.AddChild(new PointSequence3(new Vector3D2[]{topLeft, bottomRight}));
                crossLines.AddChild(firstLine);
                secondLine = new PathGeometry3();
                secondLine.AddChild(new PointSequence3(new Vector3D2[]{bottomLeft, topRight}));
                crossLines.AddChild(secondLine);
                crossLinesShadow = new ShapeGroup(new PenSettings(fillColor));
                crossLinesShadow.GetPen().SetDashPattern(new float[]{dashLength, dashLength});
                crossLinesShadow.GetPen().SetAlignment(dashLength);
                crossLinesShadow.GetPen().SetWidth(dashLength / 5f);
                firstShadowLine = new PathGeometry3();
                firstShadowLine.AddChild(new PointSequence3(new Vector3D2[]{topLeft, bottomRight}));
                crossLinesShadow.AddChild(firstShadowLine);
                secondShadowLine = new PathGeometry3();
                secondShadowLine.AddChild(new PointSequence3(new Vector3D2[]{bottomLeft, topRight}));
                crossLinesShadow.AddChild(secondShadowLine);
                watermark.AddChild(crossLinesShadow);
                watermark.AddChild(frame);
                watermark.AddChild(crossLines);
            }
            for (shapeIndex = 0; shapeIndex < lines.Length; shapeIndex++) {
                textShape = new TextShape(font, textColor, textColor, positions[shapeIndex], lines[shapeIndex], new FloatPoint(0f, 0f), 0f);
                glyphs = ShapeGroup.FromTextSource(textShape);
                translation = new Transform2();
                // Each line's glyphs are shifted up by the font size from their positions, which
                // start one line height down.
                translation.Translate(textShape.GetPosition().GetX(), textShape.GetPosition().GetY() - font.GetSize());
                watermark.AddChild(TransformShapes(glyphs, translation, new PenSettings(textShape.GetLocation()), new SolidFill(((SolidFill)textShape.GetLocation()).GetShape())));
            }
            // The watermark is appended last to the page container, so it draws above the page
            // content; CreateCanvas relies on finding it as the last child.
            pageSet.AddChild(watermark);
        }
    }
    /// <summary>
    /// Saves the page size, then clamps the relative window when RelativeScale or RelativePosition
    /// is not at its default. The scale is kept in (0, 1], and the position in [0, 1] with position
    /// plus scale at most 1. These clamped values and the enlarged page size are written back to
    /// the options. The window corners are then mapped through a Y mirror and the rotation, and
    /// scaled to the viewport. Returns true only for a window smaller than the whole page.
    /// </summary>
    private bool ComputeRelativeViewport(ZenviNor.ImageOptions.ImageOptionsBase options, ToleranceValue viewport, out Vector3D2 clipMin, out Vector3D2 clipMax) {
        ZenviNor.ImageOptions.VectorRasterizationOptions rasterization = options.VectorRasterizationOptions;
        savedPageHeight = rasterization.PageHeight;
        savedPageWidth = rasterization.PageWidth;
        savedPageDepth = rasterization.PageDepth;
        ZenviNor.PointF position;
        Vector3D2 relativeMin = new Vector3D2(0d, 0d, 0d);
        Vector3D2 relativeMax = new Vector3D2(1d, 1d, 1d);
        double minX, minY, maxX, maxY;
        bool isPartial = false;
        position = rasterization.RelativePosition;
        if (rasterization.RelativeScale != 1f || position.X != 0f || position.Y != 0f) {
            // A non-positive scale becomes float.Epsilon so the divisions below never divide by
            // zero.
            if (rasterization.RelativeScale <= 0f) {
                rasterization.RelativeScale = float.Epsilon;
            }
            if (rasterization.RelativeScale > 1f) {
                rasterization.RelativeScale = 1f;
            }
            position = rasterization.RelativePosition;
            if (position.X < 0f) {
                rasterization.RelativePosition = new ZenviNor.PointF(0f, position.Y);
            }
            position = rasterization.RelativePosition;
            if (position.X > 1f) {
                rasterization.RelativePosition = new ZenviNor.PointF(1f, position.Y);
            }
            position = rasterization.RelativePosition;
            if (position.Y < 0f) {
                rasterization.RelativePosition = new ZenviNor.PointF(position.X, 0f);
            }
            position = rasterization.RelativePosition;
            if (position.Y > 1f) {
                rasterization.RelativePosition = new ZenviNor.PointF(position.X, 1f);
            }
            position = rasterization.RelativePosition;
            // A window that runs past the far edge is pulled back. For example, X 0.8 with scale
            // 0.5 becomes X 0.5.
            if (position.X + rasterization.RelativeScale > 1f) {
                rasterization.RelativePosition = new ZenviNor.PointF(1f - rasterization.RelativeScale, position.Y);
            }
            position = rasterization.RelativePosition;
            if (position.Y + rasterization.RelativeScale > 1f) {
                rasterization.RelativePosition = new ZenviNor.PointF(position.X, 1f - rasterization.RelativeScale);
            }
            // The page is enlarged by 1/RelativeScale so that the window fills the original page
            // size. For example, 800×600 at scale 0.5 becomes 1600×1200.
            rasterization.PageHeight = rasterization.PageHeight / rasterization.RelativeScale;
            rasterization.PageWidth = rasterization.PageWidth / rasterization.RelativeScale;
            position = rasterization.RelativePosition;
            relativeMin = new Vector3D2((double)position.X, (double)position.Y);
            relativeMax = new Vector3D2((double)(position.X + rasterization.RelativeScale), (double)(position.Y + rasterization.RelativeScale));
            if (relativeMin.GetX() != 0d || relativeMin.GetY() != 0d || relativeMax.GetX() != 1d || relativeMax.GetY() != 1d) {
                isPartial = true;
            }
        }
        Transform2 rotation = options.CreateRenderer().Apply(options.Rotation);
        Transform2 flip = new Transform2(1d, 0d, 0d, -1d, 0d, 0d);
        flip.Multiply(rotation, MatrixOrder.Append);
        relativeMin = flip.TransformPoint(relativeMin);
        relativeMax = flip.TransformPoint(relativeMax);
        minX = relativeMin.GetX();
        minY = relativeMin.GetY();
        maxX = relativeMax.GetX();
        maxY = relativeMax.GetY();
        // After the Y mirror or rotation, coordinates in [-1, 0] are shifted by 1 back into [0,
        // 1]; min and max are then reordered.
        if (minX < 0d || maxX < 0d) {
            minX++;
            maxX++;
        }
        if (minY < 0d || maxY < 0d) {
            minY++;
            maxY++;
        }
        double left = minX < maxX ? minX : maxX;
        double top = minY < maxY ? minY : maxY;
        double right = minX > maxX ? minX : maxX;
        double bottom = minY > maxY ? minY : maxY;
        relativeMin = new Vector3D2(left, top);
        relativeMax = new Vector3D2(right, bottom);
        // Example: scale 0.5, position (0.25, 0.25), no rotation and an 800×600 viewport. The
        // mirror gives Y values -0.25 and -0.75, which shift to 0.75 and 0.25. The clip is then
        // 400 to 1200 on X and 300 to 900 on Y inside the 1600×1200 page. With default settings,
        // the clip covers the whole viewport.
        clipMin = new Vector3D2(relativeMin.GetX() * viewport.GetScale() / rasterization.RelativeScale, relativeMin.GetY() * viewport.GetOffset() / rasterization.RelativeScale);
        clipMax = new Vector3D2(relativeMax.GetX() * viewport.GetScale() / rasterization.RelativeScale, relativeMax.GetY() * viewport.GetOffset() / rasterization.RelativeScale);
        return isPartial;
    }
    /// <summary>
    /// Builds the clip outline and the shift that moves the window to the page origin. Infinite
    /// offsets force every infinite matrix entry to 0 before inverting. The inverse maps the four
    /// window corners from page coordinates back to drawing coordinates as one closed path.
    /// clipTransform translates by minus clipMin times Zoom.
    /// </summary>
    private void CreateClipRegion(ZenviNor.ImageOptions.ImageOptionsBase options, Transform2 transform, Vector3D2 clipMin, Vector3D2 clipMax, out ShapeGroup clipShape, out Transform2 clipTransform) {
        if (double.IsInfinity(transform.GetOffsetX()) || double.IsInfinity(transform.GetOffsetY())) {
            transform = new Transform2(double.IsInfinity(transform.GetM11()) ? 0d : transform.GetM11(), double.IsInfinity(transform.GetM12()) ? 0d : transform.GetM12(), double.IsInfinity(transform.GetM21()) ? 0d : transform.GetM21(), double.IsInfinity(transform.GetM22()) ? 0d : transform.GetM22(), double.IsInfinity(transform.GetOffsetX()) ? 0d : transform.GetOffsetX(), double.IsInfinity(transform.GetOffsetY()) ? 0d : transform.GetOffsetY());
        }
        Transform2 inverse = transform.CreateInverse();
        ZenviNor.ImageOptions.CadRasterizationOptions rasterizationOptions = (ZenviNor.ImageOptions.CadRasterizationOptions)options.VectorRasterizationOptions;
        clipShape = new ShapeGroup();
        PathGeometry3 path = new PathGeometry3();
        path.SetClosed(true);
        clipShape.AddChild(path);
        PointSequence3 outline = new PointSequence3();
        Vector3D2[] corners = new Vector3D2[4];
        corners[0] = clipMin;
        corners[1] = new Vector3D2(clipMax.GetX(), clipMin.GetY());
        corners[2] = clipMax;
        corners[3] = new Vector3D2(clipMin.GetX(), clipMax.GetY());
        inverse.TransformPoints(corners);
        outline.GetPoints().AddRange(corners);
        path.AddChild(outline);
        clipTransform = new Transform2(1d, 0d, 0d, 1d, -clipMin.GetX() * rasterizationOptions.Zoom, -clipMin.GetY() * rasterizationOptions.Zoom);
    }
    /// <summary>
    /// Writes back only the width and height saved by ComputeRelativeViewport, undoing its division
    /// by RelativeScale; the depth is left unchanged.
    /// </summary>
    private void RestorePageSize(ZenviNor.ImageOptions.ImageOptionsBase options) {
        options.VectorRasterizationOptions.PageWidth = savedPageWidth;
        options.VectorRasterizationOptions.PageHeight = savedPageHeight;
    }
}
