/*
 * Turns a loaded CAD document (a drawing image, a DWF image or another supported CAD format) into
 * a list of pages, picks their pixel sizes, and builds the rasterization options used to draw each
 * page. ViewDocument stores the CadOptions and default font, then DetermineRenderMode chooses
 * among tile, single-layout, all-layout and simple rendering, and InitPages fills pageInfos for
 * that mode. CreateRasterizationOptions builds one options object for the whole document, and
 * ApplyPageOptions then adapts it to one 1-based page. GetSize turns a raw height and width into
 * the final pixel size according to the sizing mode. CreateViewInfo and GetPages read pageInfos,
 * so ViewDocument must run before them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Dwf;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.ImageOptions;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using Layer = GalnoRas.Viewer.Results.Layer;
using Layout = GalnoRas.Viewer.Results.Layout;
using Page = GalnoRas.Viewer.Results.Page;
using ViewerFileType = GalnoRas.Viewer.FileType;

internal sealed partial class ViewerCadDocument : DocumentLoader7<ZenviNor.Image>
{
    /// <summary>
    /// One entry per output page, built by InitPages; page N is stored at index N - 1, and the
    /// value assigned to height comes from bqfb and the value assigned to width from bqfc.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private List<PageInfo3> pageInfos;
    /// <summary>
    /// Set by InitConversionContext from the cancellation token and the logger; RunConversion calls
    /// yti on it and DisposeResources disposes it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ConversionContext conversionContext;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CadOptions cadOptions;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string defaultFontName;
    /// <summary>
    /// Chosen once by DetermineRenderMode; InitPages, GetDwgPages, ApplyPageOptions and RenderTile
    /// branch on it, so it must be set before any of them runs.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RenderState renderState;
    
    private ConversionContext GetConversionContext()
    {
        return conversionContext;
    }

    private void SetConversionContext(ConversionContext context)
    {
        conversionContext = context;
    }

    public void RunConversion()
    {
        GetConversionContext().yti();
    }

    /// <summary>
    /// Both dimensions set wins over one, and a dimension counts as set when it is not zero, so
    /// negative values also count; for example Width 800 with Height 0 gives FixedWidth.
    /// ScaleFactor is used only when both are 0 and it is above 0.
    /// </summary>
    private SizeMode GetSizeMode()
    {
        if (GetCadOptions().Width != 0 && GetCadOptions().Height != 0)
        {
            return SizeMode.FixedSizes;
        }
        
        if (GetCadOptions().Width != 0)
        {
            return SizeMode.FixedWidth;
        }

        if (GetCadOptions().Height != 0)
        {
            return SizeMode.FixedHeight;
        }

        return (GetCadOptions().ScaleFactor > 0) ? SizeMode.ScaleFactor : SizeMode.Undefined;
    }

    private CadOptions GetCadOptions()
    {
        return cadOptions;
    }

    private void SetCadOptions(CadOptions options)
    {
        cadOptions = options;
    }

    private string GetDefaultFontName()
    {
        return defaultFontName;
    }

    private void SetDefaultFontName(string fontName)
    {
        defaultFontName = fontName;
    }

    /// <summary>
    /// Gets page orientation based on the specified page number.
    /// </summary>
    /// <param name="pageNumber"></param>
    /// <returns><c>Portrait</c> value indicates that page height is greater than page width,
    /// <c>Landscape</c> value indicates that page width is greater than page height and
    /// <c>Undefined</c> value indicates that page width and height are equal.</returns>
    public PageInfo2 GetOrientation(int pageNumber)
    {
        if (GetDocument().Width < GetDocument().Height)
        {
            return PageInfo2.Portrait;
        }
        
        if (GetDocument().Width > GetDocument().Height)
        {
            return PageInfo2.Landscape;
        }

        return PageInfo2.Undefined;
    }

    /// <summary>
    /// A null list and an empty list both mean no layer filter was requested.
    /// </summary>
    private bool HasLayers()
    {
        return GetCadOptions().Layers != null && GetCadOptions().Layers.Count > 0;
    }

    internal RenderState GetRenderMode()
    {
        return renderState;
    }

    private void SetRenderMode(RenderState renderingMode)
    {
        renderState = renderingMode;
    }

    /// <summary>
    /// Page count is the number of entries InitPages built.
    /// </summary>
    protected override int __na2a5b52421fcb46f0bbadd58()
    {
        return pageInfos.Count;
    }

    /// <summary>
    /// Gets pages as string array.
    /// </summary>
    /// <returns>Pages.</returns>
    internal string[] GetPageLayouts()
    {
        if (pageInfos == null)
        {
            throw new GalnoRasViewerException("Pages are not set, unable to get them as string array.");
        }

        // Keeps the order of pageInfos, so element N - 1 belongs to page N.
        string[] result = new string[pageInfos.Count];
        int i = 0;
        foreach (var page in pageInfos)
        {
            result[i] = page.bqfa();
            i++;
        }

        return result;
    }

    /// <summary>
    /// Keeps the requested order, and a name requested twice is added twice. The first requested
    /// name that the document lacks stops the whole call with an exception instead of being
    /// skipped.
    /// </summary>
    private string[] GetAcceptedLayers()
    {
        var acceptedLayers = new List<string>();
        bool layerExist;
        var allLayers = GetAllLayers();
        
        foreach (Layer layer in GetCadOptions().Layers)
        {
            layerExist = false;
            foreach (var extractedLayer in allLayers)
            {
                // string.Equals is ordinal and case-sensitive here, so "Walls" does not match
                // "walls".
                if (!extractedLayer.Name.Equals(layer.Name))
                {
                    continue;
                }
                
                layerExist = true;
                acceptedLayers.Add(layer.Name);
                break;
            }
            
            if (!layerExist)
            {
                throw new GalnoRasViewerException($"The '{layer.Name}' layer does not exist in the document!");
            }
        }

        return acceptedLayers.ToArray();
    }

    /// <summary>
    /// Drawing images read their layer tables and DWF images read their Whip layers; any other
    /// document type throws.
    /// </summary>
    private List<Layer> GetAllLayers()
    {
        var layers = new List<Layer>();
        if (GetDocument() is EldeTix eldeTix)
        {
            foreach (CadLayerTable layerTable in eldeTix.Layers)
            {
                // A layer counts as visible only when ColorId is not negative, the lowest bit of
                // Flags is clear and PlotFlag is true; a null PlotFlag counts as false.
                bool isVisible = layerTable.ColorId >= 0 && (layerTable.Flags & 1) != 1 && layerTable.PlotFlag.GetValueOrDefault();
                var layer = new Layer(layerTable.Name, isVisible);
                layers.Add(layer);
            }

            return layers;
        }

        var dwfImage = GetDocument() as DwfImage;
        if (dwfImage == null)
        {
            throw new GalnoRasViewerException("Unable to get layers from current document type.");
        }

        foreach (DwfWhipLayer dwfLayer in dwfImage.Layers)
        {
            var layer = new Layer(dwfLayer.Name.AsciiString, dwfLayer.IsVisible);
            layers.Add(layer);
        }

        return layers;
    }

    /// <summary>
    /// Builds the settings that every page shares; ApplyPageOptions later adds the layout, page
    /// size and background for one page.
    /// </summary>
    internal CadRasterizationOptions CreateRasterizationOptions()
    {
        var cadRasterizationOptions = new CadRasterizationOptions();
        // Layer filtering applies only to these five types, and only the requested names that
        // exist pass through GetAcceptedLayers.
        if (FileType() == ViewerFileType.DWG || FileType() == ViewerFileType.DWT || FileType() == ViewerFileType.DWF || FileType() == ViewerFileType.DWFX || FileType() == ViewerFileType.DXF)
        {
            if (HasLayers())
            {
                cadRasterizationOptions.Layers = GetAcceptedLayers();
            }
        }

        // When rendering by coordinates, NoScaling is on because page sizes come from tiles
        // instead of a fitted layout.
        cadRasterizationOptions.NoScaling = GetRenderMode() == RenderState.ByCoordinates;
        cadRasterizationOptions.DrawType = CadDrawTypeMode.UseObjectColor;
        // A loaded DWG whose width or height exceeds 10000 is drawn in millimeters with text
        // thickness normalization; IsLoaded is checked first so the document size is read only
        // after loading.
        if (FileType() == ViewerFileType.DWG && IsLoaded() && (GetDocument().Width > 10000 || GetDocument().Height > 10000))
        {
            cadRasterizationOptions.UnitType = UnitType.Millimeter;
            cadRasterizationOptions.Quality.TextThicknessNormalization = true;
        }

        // For DWFX with no layer request, if LayerFilter.xyh matches at least one layer for the
        // name "Main", only "Main" is rendered; otherwise Layers stays unset.
        if (FileType() == ViewerFileType.DWFX && !HasLayers())
        {
            var layerFilter = new LayerFilter();
            var allLayers = GetAllLayers();
            layerFilter.layerName = "Main";
            if (SequenceExtensions.CountMatching<Layer>(allLayers, layerFilter.xyh) > 0)
            {
                cadRasterizationOptions.Layers = new[] {layerFilter.layerName};
            }
        }

        // This replaces the Quality instance, including the one configured for large DWG files
        // above, so this block must stay after it.
        if (GetCadOptions().EnablePerformanceConversionMode)
        {
            cadRasterizationOptions.Quality = new RasterizationQuality
            {
                Hatch = RasterizationQualityValue.Low,
                Arc = RasterizationQualityValue.Low,
                ObjectsPrecision = RasterizationQualityValue.Low,
                Text = RasterizationQualityValue.Low
            };
        }

        return cadRasterizationOptions;
    }

    /// <summary>
    /// Mutates the shared options for one 1-based page, so callers that reuse one object across
    /// pages get the settings of the last page applied.
    /// </summary>
    internal void ApplyPageOptions(CadRasterizationOptions cadRasterizationOptions, int pageNumber)
    {
        if (pageNumber > pageInfos.Count)
        {
            throw new ArgumentException(
                $"Invalid argument {nameof(pageNumber)} — it is bigger than total pages cout '{pageInfos.Count}'");
        }

        // 2000 by 2000 is the starting size only for FBX, whose document size is not read; every
        // other type starts from the document size.
        float height = 2000;
        float width = 2000;
        if (FileType() != ViewerFileType.FBX)
        {
            height = GetDocument().Height;
            width = GetDocument().Width;
        }
        if (FileType() == ViewerFileType.DWF || FileType() == ViewerFileType.DWFX)
        {
            // DWF and DWFX pages take both the layout and the size from their pageInfos entry.
            var dwfPage = pageInfos[pageNumber - 1];
            cadRasterizationOptions.Layouts = new[] { dwfPage.bqfa() };
            height = dwfPage.bqfb();
            width = dwfPage.bqfc();
        }
        else if ((FileType() == ViewerFileType.DWG || FileType() == ViewerFileType.DWT ||
                 FileType() == ViewerFileType.DXF))
        {
            var layoutPage = pageInfos[pageNumber - 1];
            cadRasterizationOptions.Layouts = [layoutPage.bqfa()];

            // In coordinate mode the layout height and width act as tile size in pixels. Example:
            // a drawing 1000 units wide, a fitted page width of 2000 px and a layout width of 500
            // give xScale 4, so the width becomes 1000 / 4 = 250 units.
            if (GetRenderMode() == RenderState.ByCoordinates)
            {
                var image = GetDocument() as EldeTix;
                double rasterMaxX = image.MaxPoint.X - image.MinPoint.X;
                double rasterMaxY = image.MaxPoint.Y - image.MinPoint.Y;
                var point = GetSize(GetDocument().Height, GetDocument().Width);
                var xScale = point.brjz() / layoutPage.bqfc();
                var yScale = point.brjy() / layoutPage.bqfb();
                height = (float)rasterMaxY / yScale;
                width = (float)rasterMaxX / xScale;
            }
            else
            {
                height = layoutPage.bqfb();
                width = layoutPage.bqfc();
            }
        }
        else
        {
            // Formats in this list keep the document size and need no layout; any other type
            // reaching this point cannot be rendered here.
            if (FileType() != ViewerFileType.IFC && FileType() != ViewerFileType.STL &&
                FileType() != ViewerFileType.DGN && FileType() != ViewerFileType.PLT &&
                FileType() != ViewerFileType.IGS && FileType() != ViewerFileType.CF2 &&
                FileType() != ViewerFileType.OBJ && FileType() != ViewerFileType.HPG &&
                FileType() != ViewerFileType.FBX)
            {
                throw new GalnoRasViewerException(
                    $"The document with the file extension {GetFileExtension()} can not be rendered as a CAD document.");
            }
        }

        var size = GetSize(height, width);
        // When a Pc3File is given, PageHeight and PageWidth are left unchanged.
        if (string.IsNullOrEmpty(GetCadOptions().Pc3File))
        {
            cadRasterizationOptions.PageHeight = size.brjy();
            cadRasterizationOptions.PageWidth = size.brjz();
        }

        var color = GetCadOptions().BackgroundColor;
        // An empty color leaves the rasterizer's background as it is; otherwise the ARGB
        // components are copied over one by one.
        if (!color.IsEmpty)
        {
            cadRasterizationOptions.BackgroundColor = ZenviNor.Color.FromArgb(
                GetCadOptions().BackgroundColor.AlphaByte,
                GetCadOptions().BackgroundColor.R,
                GetCadOptions().BackgroundColor.G,
                GetCadOptions().BackgroundColor.B
            );
        }
    }

    /// <summary>
    /// Valid only for a drawing image in coordinate mode with a tile for pageNumber; it replaces
    /// the active viewport so the next render shows only that tile's area.
    /// </summary>
    internal void RenderTile(int pageNumber)
    {
        if (GetCadOptions().Tiles == null)
        {
            throw new InvalidOperationException("There was an error trying to render CAD document by tiles. Please contact support.");
        }

        // Tiles are addressed 1-based, so pageNumber N reads Tiles[N - 1].
        if (GetCadOptions().Tiles.Count < pageNumber)
        {
            throw new ArgumentException("There was an error trying to render CAD document by tiles. Please contact support.", nameof(pageNumber));
        }

        if (GetRenderMode() != RenderState.ByCoordinates)
        {
            throw new InvalidOperationException("Method should be called when rendering by coordinates is enabled!");
        }

        EldeTix eldeTix1;

        if ((eldeTix1 = GetDocument() as EldeTix) == null)
        {
            throw new GalnoRasViewerException("There was an issue with determining the file format.");
        }

        // Drawing extents in drawing units, used to convert tile pixels into drawing coordinates.
        double rasterMaxX = eldeTix1.MaxPoint.X - eldeTix1.MinPoint.X;
        double rasterMaxY = eldeTix1.MaxPoint.Y - eldeTix1.MinPoint.Y;

        var tile = GetCadOptions().Tiles[pageNumber - 1];
        var pageSize = GetSize(GetDocument().Height, GetDocument().Width);
        // Example: a drawing 1000 units wide fitted to 2000 px with a tile 500 px wide and
        // StartPointX 1000 gives xScale 4, offsetX = 1000 / (2000 / 1000) = 500 units and
        // pageWidth = 250 units.
        var xScale = pageSize.brjz() / tile.Width;
        var yScale = pageSize.brjy() / tile.Height;
        var offsetX = tile.StartPointX / (pageSize.brjz() / (float)rasterMaxX);
        var offsetY = tile.StartPointY / (pageSize.brjy() / (float)rasterMaxY);
        var pageWidth = (float)rasterMaxX / xScale;
        var pageHeight = (float)rasterMaxY / yScale;
        // The tile's lower-left corner in drawing units, measured from the drawing's MinPoint.
        var start = new ZenviNor.PointF(
            (float)eldeTix1.MinPoint.X + offsetX,
            (float)eldeTix1.MinPoint.Y + offsetY
        );

        // The viewport is centered on the tile, so the center is the start point plus half the
        // tile span in each axis; the aspect ratio keeps the tile's width-to-height proportion.
        var viewPort = new CadVportTableObject
        {
            Name = "*Active",
            CenterPoint =
            {
                X = start.X + pageWidth / 2,
                Y = start.Y + pageHeight / 2
            },
            ViewHeight = pageHeight,
            ViewAspectRatio = pageWidth / pageHeight
        };

        // Only the first viewport that matches is replaced: one named "*active" in any letter
        // case, or the unnamed viewport when it is the only one. If none matches, the drawing is
        // left as it is.
        for (var i = 0; i < eldeTix1.ViewPorts.Count; i++)
        {
            CadVportTableObject cadVportTable = (CadVportTableObject) eldeTix1.ViewPorts[i];
            if ((cadVportTable != null && cadVportTable.Name == null && eldeTix1.ViewPorts.Count == 1) ||
                cadVportTable != null && (cadVportTable.Name != null && cadVportTable.Name != null &&
                                          string.Equals(cadVportTable.Name.ToLowerInvariant(), "*active")))
            {
                eldeTix1.ViewPorts[i] = viewPort;
                return;
            }
        }
    }

    /// <summary>
    /// Converts a raw size into the output pixel size according to GetSizeMode; values below 1 are
    /// raised to 1 first so the ratios below never divide by zero.
    /// </summary>
    private PageDimensions GetSize(float height, float width)
    {
        width = width < 1 ? 1 : width;
        height = height < 1 ? 1 : height;
        // Without options the clamped raw size is returned unchanged.
        if (GetCadOptions() == null)
        {
            return new PageDimensions(height, width);
        }

        var options = GetCadOptions();
        if (
            GetSizeMode() == SizeMode.Undefined ||
            GetSizeMode() == SizeMode.ScaleFactor
        )
        {
            // The longer side becomes 2000 and the ratio is kept. Example: height 1000 and width
            // 4000 give height 2000 / (4000 / 1000) = 500 and width 2000; a ScaleFactor of 1.5
            // then gives 750 by 3000.
            if (height > width)
            {
                width = 2000 / (height / width);
                height = 2000f;
            }
            else
            {
                height = 2000 / (width / height);
                width = 2000f;
            }

            if (GetSizeMode() == SizeMode.ScaleFactor)
            {
                width *= options.ScaleFactor;
                height *= options.ScaleFactor;
            }
        }
        else if (GetSizeMode() == SizeMode.FixedHeight)
        {
            // Example: options.Height 600 for a raw height of 1200 and width of 800 gives a ratio
            // of 0.5, so the width becomes 400 and the height 600.
            var imageRatio = options.Height / height;
            width *= imageRatio;
            height = options.Height;
        }
        else if (GetSizeMode() == SizeMode.FixedWidth)
        {
            // Same as the fixed-height case with the axes swapped: the width is forced and the
            // height keeps the ratio.
            var imageRatio = options.Width / width;
            height *= imageRatio;
            width = options.Width;
        }
        else if (GetSizeMode() == SizeMode.FixedSizes)
        {
            // Both sizes are forced, so the aspect ratio is not kept.
            width = options.Width;
            height = options.Height;
        }

        return new PageDimensions(height, width);
    }

    protected override void LoadDocument(LoadOptions options, BaseViewOptions viewOptions, CancellationToken cancellationToken)
    {
        // Loading goes through the Invoker from ResourceLoader5, which gets the resource stream, a
        // key string, and this instance, the options, the view options and the token as arguments.
        object[] arguments = { this, options, viewOptions, cancellationToken };
        Invoker invoker = ResourceLoader5.bsfj();
        Stream resource = ResourceLoader5.bsfh();
        invoker.bxlx(resource, "#G%KYR@'JY", arguments);
    }

    private void InitConversionContext(CancellationToken cancellationToken)
    {
        SetConversionContext(
            new ConversionContext(cancellationToken, GetLogger())
        );
    }

    private void UpdateSizeIfNeeded()
    {
        if (FileType() != ViewerFileType.FBX)
        {
            UpdateCadSize();
        }
    }

    /// <summary>
    /// FBX documents are created with the requested width and height from CadOptions passed to the
    /// factory; every other type is created from the stream alone.
    /// </summary>
    private void LoadImage(BaseViewOptions viewOptions)
    {
        if (FileType() != ViewerFileType.FBX)
        {
            SetDocument(ViewerFactory.avjz(GetDocumentStream(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice()));
        }
        else
        {
            SetDocument(ViewerFactory.avjz(GetDocumentStream(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice(), viewOptions.CadOptions.Width, viewOptions.CadOptions.Height));
        }
    }

    private void UpdateCadSize()
    {
        try
        {
            // Only EldeTix sizes are recomputed. Any failure here is ignored and loading
            // continues with the size the image already reports.
            if (GetDocument() is EldeTix)
            {
                GetLogger().Trace("Correcting size of CAD document.");
                (GetDocument() as EldeTix).UpdateSize(false);
                GetLogger().Trace("Size of CAD document corrected.");
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Order matters: the options must be stored before PreparePages reads them.
    /// </summary>
    public override void ViewDocument(BaseViewOptions viewOptions)
    {
        ApplyViewOptions(viewOptions);
        PreparePages();
    }

    /// <summary>
    /// DetermineRenderMode must run before InitPages, which branches on the chosen mode; the font
    /// is applied last, to the loaded drawing.
    /// </summary>
    private void PreparePages()
    {
        DetermineRenderMode();
        InitPages();
        ApplyDefaultFont();
    }

    /// <summary>
    /// pageInfos is replaced on each call, so calling it again rebuilds the page list from scratch.
    /// </summary>
    private void InitPages()
    {
        pageInfos = new List<PageInfo3>();
        if (FileType() == ViewerFileType.IFC || FileType() == ViewerFileType.STL ||
            FileType() == ViewerFileType.DGN || FileType() == ViewerFileType.IGS ||
            FileType() == ViewerFileType.HPG || FileType() == ViewerFileType.PLT ||
            FileType() == ViewerFileType.OBJ || FileType() == ViewerFileType.CF2)
        {
            // These formats always produce one page with an empty name, which GetLayouts later
            // skips.
            pageInfos.Add(new PageInfo3(string.Empty, GetDocument().Height, GetDocument().Width));
        }
        else if (FileType() == ViewerFileType.DWF || FileType() == ViewerFileType.DWFX)
        {
            if (GetRenderMode() == RenderState.SpecificLayout)
            {
                pageInfos.Add(GetDwfPage(GetCadOptions().LayoutName));
            }
            else
            {
                // Both DWF branches need a DWF image; otherwise GetDwfPage or GetDwfPages throws.
                pageInfos = GetDwfPages();
            }
        }
        else if (FileType() == ViewerFileType.DWG || FileType() == ViewerFileType.DWT)
        {
            pageInfos = GetDwgPages();
        }
        else if (FileType() == ViewerFileType.DXF)
        {
            if (GetRenderMode() == RenderState.SpecificLayout)
            {
                pageInfos.Add(GetDxfLayoutPage(GetCadOptions().LayoutName));
            }
            else if (GetRenderMode() == RenderState.AllLayouts)
            {
                pageInfos = GetDxfLayoutPages();
            }
            else
            {
                // A DXF in simple mode renders the model space as a single page of document size.
                var page = new PageInfo3(
                    "Model",
                    GetDocument().Height,
                    GetDocument().Width
                );
                pageInfos.Add(page);
            }
        }
        else if (FileType() == ViewerFileType.FBX)
        {
            // FBX gets a fixed 2000 by 2000 page because its document size is not read.
            pageInfos.Add(new PageInfo3(string.Empty, 2000f, 2000f));
        }
        else
        {
            throw new NotSupportedException(
                "CadDocument does not support the file type: " + FileType() + "!");
        }
    }

    private void ApplyViewOptions(BaseViewOptions viewOptions)
    {
        SetCadOptions(viewOptions.CadOptions);
        SetDefaultFontName(viewOptions.DefaultFontName);
    }

    private void ApplyDefaultFont()
    {
        if (string.IsNullOrEmpty(GetDefaultFontName()))
        {
            return;
        }

        if (FileType() == ViewerFileType.DWG || FileType() == ViewerFileType.DWT ||
            FileType() == ViewerFileType.DXF)
        {
            SetCadDefaultFont(GetDefaultFontName());
        }
    }

    /// <summary>
    /// One page per layout that holds drawable content, each sized from its plot extents.
    /// </summary>
    private List<PageInfo3> GetDxfLayoutPages()
    {
        var pages = new List<PageInfo3>();
        foreach (CadLayout layout in GetDxfLayouts())
        {
            var size = GetSize(layout);
            var page = new PageInfo3(layout.LayoutName, size);
            pages.Add(page);
        }

        return pages;
    }

    /// <summary>
    /// Matches the layout name case-insensitively and returns the first match; a missing name
    /// throws instead of falling back to the model.
    /// </summary>
    private PageInfo3 GetDxfLayoutPage(string layoutName)
    {
        foreach (CadLayout layout in GetDxfLayouts())
        {
            if (!layout.LayoutName.Equals(layoutName, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            var size = GetSize(layout);
            return new PageInfo3(layout.LayoutName, size);
        }

        throw new GalnoRasViewerException($"Specified layout name '{layoutName}' does not exist in the current drawing.");
    }

    /// <summary>
    /// Keeps only layouts for which TryGetLayouts finds at least one block with entities under the
    /// layout's block record.
    /// </summary>
    private List<CadLayout> GetDxfLayouts()
    {
        var eldeTix = GetDocument() as EldeTix;
        if (eldeTix == null)
        {
            throw new GalnoRasViewerException(
                "There was an issue related to extension and file format.Please contact support.");
        }

        var layouts = new List<CadLayout>();
        foreach (CadLayout layout in eldeTix.Layouts.Values)
        {
            if (TryGetLayouts(layout.BlockTableRecordHandle, eldeTix))
            {
                layouts.Add(layout);
            }
        }

        return layouts;
    }

    /// <summary>
    /// Depth-first search from handle: each popped handle is compared with the SoftOwner of every
    /// block entity, and the first owned block that has entities ends the search with true. An
    /// empty owned block has its BlockHandle pushed so that its own children are searched next.
    /// </summary>
    private static bool TryGetLayouts(string handle, EldeTix eldeTix)
    {
        var handleStack = new Stack<string>();
        handleStack.Push(handle);
        while (handleStack.Count != 0)
        {
            string str = handleStack.Pop();
            foreach (var blockEntity in eldeTix.BlockEntities.ValuesTyped)
            {
                if (!(blockEntity.SoftOwner != str))
                {
                    if (blockEntity.Entities.Count > 0)
                    {
                        return true;
                    }

                    handleStack.Push(blockEntity.BlockHandle);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// In coordinate mode the pages come from the tiles; otherwise from all layouts, one named
    /// layout, or the model space.
    /// </summary>
    private List<PageInfo3> GetDwgPages()
    {
        var pages = new List<PageInfo3>();
        if (GetRenderMode() == RenderState.ByCoordinates)
        {
            pages = GetTilePages();
        }
        else
        {
            if (GetRenderMode() == RenderState.AllLayouts)
            {
                return GetDwgLayoutPages();
            }

            if (GetRenderMode() == RenderState.SpecificLayout)
            {
                var layout = GetDwgLayoutPage(GetCadOptions().LayoutName);
                pages.Add(layout);
            }
            else
            {
                pages.Add(
                    new PageInfo3("Model",
                        GetDocument().Height,
                        GetDocument().Width)
                );
            }
        }

        return pages;
    }

    /// <summary>
    /// Same as the DXF layout listing but filtered through GetDwgLayouts.
    /// </summary>
    private List<PageInfo3> GetDwgLayoutPages()
    {
        var pages = new List<PageInfo3>();
        foreach (CadLayout layout in GetDwgLayouts())
        {
            var size = GetSize(layout);
            var page = new PageInfo3(layout.LayoutName, size);
            pages.Add(page);
        }

        return pages;
    }

    private PageInfo3 GetDwgLayoutPage(string layoutName)
    {
        foreach (CadLayout layout in GetDwgLayouts())
        {
            if (!layout.LayoutName.Equals(layoutName, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            var size = GetSize(layout);
            return new PageInfo3(layout.LayoutName, size);
        }

        throw new GalnoRasViewerException(
            $"Specified layout name '{layoutName}' does not exist in the current drawing.");
    }

    /// <summary>
    /// Each tile becomes one "Model" page whose size is the tile's own pixel size, not passed
    /// through GetSize.
    /// </summary>
    private List<PageInfo3> GetTilePages()
    {
        var pages = new List<PageInfo3>();
        if (GetCadOptions().Tiles == null)
        {
            throw new InvalidOperationException(
                "CadOptions.Tiles should not be null." +
                "Please set the value for this option to render by coordinates.");
        }

        foreach (Tile tile in GetCadOptions().Tiles)
        {
            var size = new PageDimensions(tile.Height, tile.Width);
            var page = new PageInfo3("Model", size);
            pages.Add(page);
        }

        return pages;
    }

    /// <summary>
    /// A layout is kept when the first block table whose HardPointerToLayout equals the layout's
    /// ObjectHandle names a block with at least one entity; after that first match the search over
    /// block tables stops, whether the layout was kept or not.
    /// </summary>
    private List<CadLayout> GetDwgLayouts()
    {
        var eldeTix = GetDocument() as EldeTix;
        if (eldeTix == null)
        {
            throw new GalnoRasViewerException(
                "There was an issue related to extension and file format.Please contact support.");
        }

        var result = new List<CadLayout>();
        foreach (CadLayout value in eldeTix.Layouts.Values)
        {
            foreach (CadBlockTableObject table in eldeTix.BlocksTables)
            {
                if (string.Equals(table.HardPointerToLayout, value.ObjectHandle))
                {
                    if (!eldeTix.BlockEntities.ContainsKey(table.BlockName) ||
                        eldeTix.BlockEntities[table.BlockName].Entities.Count <= 0)
                    {
                        break;
                    }

                    result.Add(value);
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// One page per DWF page, named after the page and sized by GetSize(DwfPage).
    /// </summary>
    private List<PageInfo3> GetDwfPages()
    {
        var pages = new List<PageInfo3>();
        var dwfImage = GetDocument() as DwfImage;
        if (dwfImage == null)
        {
            throw new GalnoRasViewerException(
                "There was an issue related to extension and file format.Please contact support.");
        }

        foreach (var layout in dwfImage.Pages)
        {
            var size = GetSize(layout);
            var page = new PageInfo3(layout.Name, size);
            pages.Add(page);
        }

        return pages;
    }

    /// <summary>
    /// The first page whose name matches case-insensitively is used; if no name matches, an
    /// exception is thrown.
    /// </summary>
    private PageInfo3 GetDwfPage(string layoutName)
    {
        var dwfImage = GetDocument() as DwfImage;
        if (dwfImage == null)
        {
            throw new GalnoRasViewerException(
                "There was an issue related to extension and file format.Please contact support.");
        }

        foreach (var dwfPage in dwfImage.Pages)
        {
            if (dwfPage.Name.Equals(layoutName, StringComparison.OrdinalIgnoreCase))
            {
                var size = GetSize(dwfPage);
                return new PageInfo3(dwfPage.Name, size);
            }
        }

        throw new GalnoRasViewerException(
            $"Specified layout name '{layoutName}' does not exist in the current drawing.");
    }

    /// <summary>
    /// Converts the layout's plot extents to pixels at 300 dpi according to the paper units.
    /// </summary>
    private PageDimensions GetSize(CadLayout layout)
    {
        if (layout == null)
        {
            throw new ArgumentNullException(nameof(layout));
        }

        const double dpi = 300d;
        const double doubleErrorMargin = 0.00001;
        // Extents of ±1E+20, or a max extent of zero on both axes, fall back to the whole document
        // size.
        if ((Math.Abs(layout.MaxExtents.Y) < doubleErrorMargin && Math.Abs(layout.MaxExtents.X) < doubleErrorMargin) ||
            Math.Abs(layout.MaxExtents.Y + 1E+20) < doubleErrorMargin ||
            Math.Abs(layout.MaxExtents.X + 1E+20) < doubleErrorMargin ||
            Math.Abs(layout.MinExtents.Y - 1E+20) < doubleErrorMargin ||
            Math.Abs(layout.MinExtents.X - 1E+20) < doubleErrorMargin)
        {
            return new PageDimensions(GetDocument().Height, GetDocument().Width);
        }

        // The X span is stored in imageHeight and the Y span in imageWidth; the X span ends up as
        // finalWidth.
        var imageHeight = layout.MaxExtents.X - layout.MinExtents.X;
        var imageWidth = layout.MaxExtents.Y - layout.MinExtents.Y;
        int finalWidth;
        int finalHeight;
        if (layout.PlotPaperUnits == CadPlotPaperUnits.PlotInInches)
        {
            finalHeight = InchesToPixels(imageWidth, dpi);
            finalWidth = InchesToPixels(imageHeight, dpi);
        }
        else if (layout.PlotPaperUnits == CadPlotPaperUnits.PlotInMillimeters)
        {
            finalHeight = MillimetersToPixels(imageWidth, dpi);
            finalWidth = MillimetersToPixels(imageHeight, dpi);
        }
        else
        {
            // For other units the spans are truncated to whole pixels as they are.
            finalHeight = (int)imageWidth;
            finalWidth = (int)imageHeight;
        }

        return new PageDimensions(finalHeight, finalWidth);
    }

    /// <summary>
    /// Both spans must be positive; a span too large for a float, such as 1e39, turns into infinity
    /// after the cast and is rejected.
    /// </summary>
    private PageDimensions GetSize(DwfPage dwfLayout)
    {
        var magnitude = dwfLayout.MaxPoint.X - dwfLayout.MinPoint.X;
        var magnitude2 = dwfLayout.MaxPoint.Y - dwfLayout.MinPoint.Y;
        var num = magnitude2;
        if (num > 0 && magnitude > 0)
        {
            float height = (float)magnitude2;
            float width = (float)magnitude;
            if (float.IsPositiveInfinity(height) || float.IsPositiveInfinity(width))
            {
                throw new GalnoRasViewerException("There was an issue with detecting page size. Please contact support.");
            }

            return new PageDimensions(height, width);
        }

        throw new GalnoRasViewerException("There was an issue with detecting page size. Please contact support.");
    }

    /// <summary>
    /// Adding 0.5 before truncating rounds to the nearest pixel for non-negative values; 8.5 inches
    /// at 300 dpi give 2550.5, which becomes 2550.
    /// </summary>
    private static int InchesToPixels(double magnitude, double dpi)
    {
        return (int)(dpi * magnitude + 0.5);
    }

    private static int MillimetersToPixels(double magnitude, double dpi)
    {
        // 0.0393701 converts millimeters to inches; 210 mm give about 8.27 in and 2480 pixels at
        // 300 dpi.
        double num = magnitude * 0.0393701;
        return (int)(dpi * num + 0.5);
    }

    /// <summary>
    /// Used only for DWG, DWT and DXF; any document that is not a drawing image throws.
    /// </summary>
    private void SetCadDefaultFont(string fontName)
    {
        if (!(GetDocument() is EldeTix eldeTix))
        {
            throw new GalnoRasViewerException(
                "There was an error while setting DefaultFontName, please contact support.");
        }

        eldeTix.DefaultFont = fontName;
    }

    /// <summary>
    /// Priority: non-empty tiles (DWG and DWT only), then a layout name, then all layouts, then
    /// simple. Tiles given for other types are ignored and the next rule is checked.
    /// </summary>
    private void DetermineRenderMode()
    {
        if (GetCadOptions().Tiles != null && GetCadOptions().Tiles.Count > 0)
        {
            if (FileType() == ViewerFileType.DWG || FileType() == ViewerFileType.DWT)
            {
                SetRenderMode(RenderState.ByCoordinates);
                return;
            }
        }

        if (!string.IsNullOrEmpty(GetCadOptions().LayoutName))
        {
            if (FileType() == ViewerFileType.DWG || FileType() == ViewerFileType.DWT ||
                FileType() == ViewerFileType.DWF || FileType() == ViewerFileType.DWFX ||
                FileType() == ViewerFileType.DXF)
            {
                SetRenderMode(RenderState.SpecificLayout);
                return;
            }
        }

        // && binds tighter than ||, so DWF and DWFX always get AllLayouts here, while DWG, DWT and
        // DXF need RenderLayouts.
        if (GetCadOptions().RenderLayouts &&
            (FileType() == ViewerFileType.DWG || FileType() == ViewerFileType.DWT ||
             FileType() == ViewerFileType.DXF) ||
            (FileType() == ViewerFileType.DWFX || FileType() == ViewerFileType.DWF))
        {
            SetRenderMode(RenderState.AllLayouts);
            return;
        }

        SetRenderMode(RenderState.Simple);
    }

    /// <summary>
    /// Reads pageInfos, so ViewDocument must have run first; cancellation is checked before each
    /// part and inside its loops.
    /// </summary>
    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        CancellationHelper.cadh(cancellationToken, GetLogger());
        var layers = GetLayers(cancellationToken);
        var layouts = GetLayouts(cancellationToken);
        var pages = GetPages(cancellationToken);
        return new CadViewInfo(FileType(), pages, layers, layouts);
    }

    private List<Layer> GetLayers(CancellationToken cancellationToken)
    {
        CancellationHelper.cadh(cancellationToken, GetLogger());
        // Types other than these five have no layer list and report an empty one.
        if (FileType() != ViewerFileType.DWG && FileType() != ViewerFileType.DWT &&
            FileType() != ViewerFileType.DXF && FileType() != ViewerFileType.DWF &&
            FileType() != ViewerFileType.DWFX)
        {
            return new List<Layer>();
        }

        var layers = new List<Layer>();
        foreach (var layer in GetAllLayers())
        {
            CancellationHelper.cadh(cancellationToken, GetLogger());
            layers.Add(new Layer(layer.Name, layer.Visible));
        }

        return layers;
    }

    /// <summary>
    /// Pages with an empty name, such as the single page of IFC, STL or FBX, add no layout.
    /// </summary>
    private List<Layout> GetLayouts(CancellationToken cancellationToken)
    {
        if (pageInfos == null)
        {
            throw new GalnoRasViewerException("Pages are not set, make sure to set pages.");
        }

        var layouts = new List<Layout>();
        foreach (var layoutPage in pageInfos)
        {
            CancellationHelper.cadh(cancellationToken, GetLogger());
            if (string.IsNullOrEmpty(layoutPage.bqfa()))
            {
                continue;
            }

            // The Layout takes bqfa, then bqfc, then bqfb, the values that ApplyPageOptions treats
            // as name, width and height.
            var layout = new Layout(layoutPage.bqfa(), layoutPage.bqfc(), layoutPage.bqfb());
            layouts.Add(layout);
        }

        return layouts;
    }

    private List<Page> GetPages(CancellationToken cancellationToken)
    {
        CancellationHelper.cadh(cancellationToken, GetLogger());
        var pages = new List<Page>();
        // One options object is created and reused; ApplyPageOptions overwrites the per-page
        // values for each page in turn.
        CadRasterizationOptions cachedCadOptions = CreateRasterizationOptions();
        for (int pageNumber = 1; pageNumber <= PageCount(); pageNumber++)
        {
            CancellationHelper.cadh(cancellationToken, GetLogger());
            ApplyPageOptions(cachedCadOptions, pageNumber);
            var pageWidth = (int)cachedCadOptions.PageWidth;
            var pageHeight = (int)cachedCadOptions.PageHeight;
            // Truncating to int can give 0 for sizes below 1, so each dimension is raised to at
            // least 1.
            if (pageWidth == 0)
            {
                pageWidth = 1;
            }

            if (pageHeight == 0)
            {
                pageHeight = 1;
            }

            var page = new Page(pageNumber, true, pageWidth, pageHeight);
            pages.Add(page);
        }

        return pages;
    }

    /// <summary>
    /// The conversion context is disposed only on explicit disposal; the base class then releases
    /// its own resources.
    /// </summary>
    protected override void DisposeResources(bool disposing)
    {
        if (disposing)
        {
            GetConversionContext().Dispose();
        }

        base.DisposeResources(disposing);
    }

    private sealed partial class LayerFilter
    {
        /// <summary>
        /// Read by CreateRasterizationOptions, which sets it to "Main" before matching layers with
        /// xyh.
        /// </summary>
        public string layerName;
    }
}
