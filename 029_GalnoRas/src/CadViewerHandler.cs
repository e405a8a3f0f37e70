/*
 * Loads a CAD-family document, splits it into pages and sets the rendering options for each page.
 * Load stores the CadOptions and the default font name, picks a RenderMode from them, and fills
 * viewInfos with one TextMetrics entry (name, height, width) per page, based on the file type.
 * CountPages, ConfigurePage, ApplyTile and CreateViewInfo all read viewInfos and the loaded
 * Payload(), so they need Load to have run first. CreateRasterizationOptions builds one options
 * object, and ConfigurePage then fills in the layout, page size and background for a given page.
 * Fit turns a size in drawing units into pixels, using the width, height and scale factor settings
 * in CadOptions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Dwf;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.ImageOptions;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using FileType = GalnoRas.Viewer.FileType;

internal sealed class CadViewerHandler : DocumentViewerBase<ZenviNor.Image>
{
    /// <summary>
    /// One entry per page, in page order. Page N reads index N - 1. The list stays null until
    /// LoadDocumentPagesInternal runs.
    /// </summary>
    List<TextMetrics> viewInfos;
    /// <summary>
    /// Set only by InitResourcesManager. StopWork and ReleaseManaged dereference it without a null
    /// check.
    /// </summary>
    RunScope resourcesManager;
    /// <summary>
    /// Comes from viewOptions.CadOptions in LoadCommonOptions. Most methods dereference it without
    /// a null check. Fit is the only method that checks the field for null.
    /// </summary>
    CadOptions cadOptions;
    string defaultFontName;
    /// <summary>
    /// Set by LoadCadRenderMode. It keeps its previous value, or the enum default, when that
    /// method's type checks match no branch.
    /// </summary>
    RenderMode renderMode;

    public CadViewerHandler(ILogger logger)
        : base(logger)
    {
        AssemblyResolver.Hook();
    }

    private RunScope GetResourcesManager()
    {
        return resourcesManager;
    }

    private void SetResourcesManager(RunScope value)
    {
        resourcesManager = value;
    }

    /// <summary>
    /// Needs InitResourcesManager to have run first, because it calls Execute on the stored
    /// RunScope directly.
    /// </summary>
    public void StopWork()
    {
        GetResourcesManager().Execute();
    }

    /// <summary>
    /// The checks run in priority order. Width and height together win over either one alone, and
    /// either one wins over ScaleFactor. For example, Width 800, Height 0 and ScaleFactor 2 gives
    /// ByWidth, so the scale factor is ignored. All zero, with a scale factor of zero or less,
    /// gives None.
    /// </summary>
    private ViewMode GetScaleType()
    {
        if (GetCadOptions().Width != 0 && GetCadOptions().Height != 0)
        {
            return ViewMode.WidthAndHeight;
        }

        if (GetCadOptions().Width != 0)
        {
            return ViewMode.ByWidth;
        }

        if (GetCadOptions().Height != 0)
        {
            return ViewMode.ByHeight;
        }

        if (GetCadOptions().ScaleFactor > 0)
        {
            return ViewMode.ScaleFactor;
        }

        return ViewMode.None;
    }

    private CadOptions GetCadOptions()
    {
        return cadOptions;
    }

    private void SetCadOptions(CadOptions value)
    {
        cadOptions = value;
    }

    private string GetDefaultFontName()
    {
        return defaultFontName;
    }

    private void SetDefaultFontName(string value)
    {
        defaultFontName = value;
    }

    public PageOrientation GetPageOrientation(int pageNumber)
    {
        // Compares the whole payload's width and height, so every pageNumber gets the same answer.
        if (Payload().Width < Payload().Height)
            return PageOrientation.Portrait;
        else if (Payload().Width > Payload().Height)
            return PageOrientation.Landscape;
        else
            return PageOrientation.Square;
    }

    /// <summary>
    /// Returns true if layers were specified
    /// </summary>
    private bool IsLayersSpecified()
    {
        // A null list and an empty list both count as "no layers requested".
        return GetCadOptions().Layers != null && GetCadOptions().Layers.Count > 0;
    }

    internal RenderMode GetRenderMode()
    {
        return renderMode;
    }

    private void SetCadRenderMode(RenderMode value)
    {
        renderMode = value;
    }

    protected override int CountPages()
    {
        return viewInfos.Count;
    }

    internal string[] GetLayoutNames()
    {
        // Before Load, no layout names exist yet, so this throws instead of returning an empty
        // array.
        if (viewInfos == null)
            throw new GalnoRasViewerException(StringTable.Lookup(678663828));
        string[] names = new string[viewInfos.Count];
        int iter = 0;
        foreach (TextMetrics viewInfo in viewInfos)
        {
            names[iter] = viewInfo.Text();
            iter++;
        }

        return names;
    }

    /// <summary>
    /// Keeps the requested layers in the order the caller gave, and keeps any duplicates. Names are
    /// matched with case-sensitive Equals. The first requested name not found in the document
    /// throws, so either every name is valid or nothing is returned.
    /// </summary>
    private string[] GetLayerNamesToRender()
    {
        List<string> layersToRender = new List<string>();
        bool existed;
        List<Layer> availableLayers = GetLayers();
        foreach (Layer layer in GetCadOptions().Layers)
        {
            existed = false;
            foreach (Layer availableLayer in availableLayers)
            {
                if (availableLayer.Name.Equals(layer.Name))
                {
                    existed = true;
                    layersToRender.Add(layer.Name);
                    break;
                }
            }

            if (!existed)
            {
                throw new GalnoRasViewerException(string.Format(StringTable.Lookup(678663895), layer.Name));
            }
        }


        return layersToRender.ToArray();
    }

    /// <summary>
    /// Builds a fresh list from the payload each time it is called. Only EldeTix and DwfImage
    /// payloads are supported; any other payload type throws.
    /// </summary>
    private List<Layer> GetLayers()
    {
        List<Layer> layers = new List<Layer>();
        if (Payload() is EldeTix eldeTix)
        {
            foreach (CadLayerTable cadLayer in eldeTix.Layers)
            {
                // A layer counts as visible only if three things hold: ColorId is not negative,
                // bit 1 of Flags is clear, and PlotFlag is true. A null PlotFlag counts as false.
                bool layerVisible = cadLayer.ColorId >= 0 && (cadLayer.Flags & 1) != 1 && cadLayer.PlotFlag.GetValueOrDefault();
                Layer layer = new Layer(cadLayer.Name, layerVisible);
                layers.Add(layer);
            }
        }

        else if (Payload() is DwfImage dwfImage)
        {
            foreach (DwfWhipLayer whipLayer in dwfImage.Layers)
            {
                Layer layer = new Layer(whipLayer.Name.AsciiString, whipLayer.IsVisible);
                layers.Add(layer);
            }
        }

        else
        {
            throw new GalnoRasViewerException(StringTable.Lookup(678663705));
        }

        return layers;
    }

    internal CadRasterizationOptions CreateRasterizationOptions()
    {
        // Builds a new options object on every call. ConfigurePage later changes it page by page,
        // and the caller may reuse it across pages.
        CadRasterizationOptions rasterizationOptions = new CadRasterizationOptions();

        // Only applies to CAD/DWF/DWFx/DXF formats
        if (GetHandledImageType() == FileType.DWG
            || GetHandledImageType() == FileType.DWT
            || GetHandledImageType() == FileType.DWF
            || GetHandledImageType() == FileType.DWFX
            || GetHandledImageType() == FileType.DXF)
        {
            // Render layers
            if (IsLayersSpecified())
            {
                // Can throw if any requested layer is missing from the document.
                rasterizationOptions.Layers = GetLayerNamesToRender();
            }
        }

        // In tiled mode, scaling is turned off, because ApplyTile already frames the viewport in
        // model units.
        rasterizationOptions.NoScaling = GetRenderMode() == RenderMode.Tiled;

        rasterizationOptions.DrawType = CadDrawTypeMode.UseObjectColor;

        // For DWG drawings taller or wider than 10000 units, the unit type is switched to
        // millimetres and text thickness normalization is turned on.
        if (GetHandledImageType() == FileType.DWG
            && Payload() != null
            && (Payload().Width > 10000 || Payload().Height > 10000))
        {
            rasterizationOptions.UnitType = UnitType.Millimeter;
            rasterizationOptions.Quality.TextThicknessNormalization = true;
        }

        // When the caller gave no layers and the DWFX contains a layer with the looked-up name,
        // only that layer is rendered.
        if (GetHandledImageType() == FileType.DWFX && !IsLayersSpecified())
        {
            List<Layer> layers = GetLayers();
            var layerName = StringTable.Lookup(678663746);
            if (Enumerables.CountWhere(layers, lr => lr.Name.Equals(layerName)) > 0)
            {
                rasterizationOptions.Layers = new string[] { layerName };
            }
        }

        // This runs last and replaces the whole Quality object. Any TextThicknessNormalization set
        // earlier for a large DWG is therefore lost when performance mode is on.
        if (GetCadOptions().EnablePerformanceConversionMode)
        {
            rasterizationOptions.Quality = new RasterizationQuality()
            {
                Hatch = RasterizationQualityValue.Low,
                Arc = RasterizationQualityValue.Low,
                ObjectsPrecision = RasterizationQualityValue.Low,
                Text = RasterizationQualityValue.Low
            };
        }

        return rasterizationOptions;
    }

    internal void ConfigurePage(CadRasterizationOptions options, int pageNumber)
    {
        // pageNumber is 1-based. Values above the page count throw, but zero or negative values
        // fall through to the index below.
        if (pageNumber > viewInfos.Count)
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678663775), viewInfos.Count));
        }

        // FBX keeps this 2000 by 2000 default, because its payload size is not read here.
        float heightInUnits = 2000f;
        float widthInUnits = 2000f;

        if (GetHandledImageType() != FileType.FBX)
        {
            heightInUnits = Payload().Height;
            widthInUnits = Payload().Width;
        }

        // For DWF and DWFX, the page's own extents are used in place of the payload size.
        if (GetHandledImageType() == FileType.DWF
            || GetHandledImageType() == FileType.DWFX)
        {
            var pageScale = viewInfos[pageNumber - 1];
            options.Layouts = new string[] { pageScale.Text() };
            // The entry's Width() goes into heightInUnits and its Height() into widthInUnits. Fit
            // receives them in that order, and the page size below swaps them back.
            heightInUnits = pageScale.Width();
            widthInUnits = pageScale.Height();
        }

        else if (GetHandledImageType() == FileType.DWG
            || GetHandledImageType() == FileType.DWT
            || GetHandledImageType() == FileType.DXF)
        {
            var viewInfo = viewInfos[pageNumber - 1];
            options.Layouts = new string[] { viewInfo.Text() };
            // In tiled mode, the page is sized by scaling the model-space extent. The scale is the
            // ratio between the fitted payload size and the tile size stored in the view info.
            if (GetRenderMode() == RenderMode.Tiled)
            {
                var image = Payload() as EldeTix;
                double modelspaceWidth = image.MaxPoint.X - image.MinPoint.X;
                double modelspaceHeight = image.MaxPoint.Y - image.MinPoint.Y;

                // Fit size to page size
                Size2D info = Fit((float)Payload().Height, (float)Payload().Width);

                // Example: a fitted height of 2000 and a view info height of 500 give a multiplier
                // of 4. A model-space width of 1000 then becomes widthInUnits 250.
                float multHeight = info.Height() / viewInfo.Height();
                float multWidth = info.Width() / viewInfo.Width();

                // Calculate size according to multiplier
                heightInUnits = (float)modelspaceHeight / multWidth;
                widthInUnits = (float)modelspaceWidth / multHeight;
            }
            else
            {
                // Same swapped order as the DWF branch, undone again after Fit.
                heightInUnits = viewInfo.Width();
                widthInUnits = viewInfo.Height();
            }
        }

        // fill rasterization options, used for rendering
        else if (GetHandledImageType() != FileType.IFC
                 && GetHandledImageType() != FileType.STL
                 && GetHandledImageType() != FileType.DGN
                 && GetHandledImageType() != FileType.PLT
                 && GetHandledImageType() != FileType.IGS
                 && GetHandledImageType() != FileType.CF2
                 && GetHandledImageType() != FileType.OBJ
                 && GetHandledImageType() != FileType.HPG
                 && GetHandledImageType() != FileType.FBX)
        {
            // Any type outside the handled CAD, DWF and listed 3D/plot formats stops here. Types
            // such as IFC or STL keep the payload size from above.
            throw new GalnoRasViewerException(string.Format(StringTable.Lookup(678663458), FileExtension()));
        }

        Size2D scale = Fit(heightInUnits, widthInUnits);

        // Set page size
        if (string.IsNullOrEmpty(GetCadOptions().Pc3File))
        {
            // The page size is set only when no Pc3 file is given. Otherwise PageHeight and
            // PageWidth keep whatever values the options already hold.
            options.PageHeight = scale.Width();
            options.PageWidth = scale.Height();
        }

        // Set page background color
        if (!GetCadOptions().BackgroundColor.IsEmpty)
        {
            // Copies the colour component by component into the library's Color type. An empty
            // colour leaves the options' background untouched.
            options.BackgroundColor = ZenviNor.Color.FromArgb(GetCadOptions().BackgroundColor.A, GetCadOptions().BackgroundColor.R, GetCadOptions().BackgroundColor.G, GetCadOptions().BackgroundColor.B);
        }
    }

    /// <summary>
    /// Frames one tile by replacing a viewport of the loaded drawing. This changes the payload
    /// itself, not just the options. It needs tiled render mode and an EldeTix payload, and page is
    /// 1-based.
    /// </summary>
    internal void ApplyTile(int page)
    {
        if (GetCadOptions().Tiles == null)
        {
            throw new InvalidOperationException(StringTable.Lookup(678663540));
        }

        // Only pages above the tile count are rejected here. A page of zero or less would fail at
        // the Tiles[page - 1] index below.
        if (GetCadOptions().Tiles.Count < page)
            throw new ArgumentException(StringTable.Lookup(678663540), StringTable.Lookup(678663315));

        if (GetRenderMode() != RenderMode.Tiled)
            throw new InvalidOperationException(StringTable.Lookup(678663400));

        EldeTix image = Payload() as EldeTix;
        if (image == null)
            throw new GalnoRasViewerException(StringTable.Lookup(678663200));

        var tile = GetCadOptions().Tiles[page - 1];

        // Get the scale for the image
        double modelspaceWidth = image.MaxPoint.X - image.MinPoint.X;
        double modelspaceHeight = image.MaxPoint.Y - image.MinPoint.Y;
        // Uses the same fitted payload size as ConfigurePage's tiled branch, so tile pixels and
        // page pixels share one scale.
        var scale = Fit((float)Payload().Height, (float)Payload().Width);
        float multHeight = scale.Width() / tile.Height;
        float multWidth = scale.Height() / tile.Width;

        // Calculate start position for the tiling rendering
        float startPointX = tile.StartPointX / (scale.Height() / (float)modelspaceWidth);
        // Turns tile pixel offsets into model units by dividing by pixels per model unit. Example:
        // a fitted Height() of 2000 over a model width of 100 gives 20, so a StartPointX of 400
        // becomes 20 units.
        float startPointY = tile.StartPointY / (scale.Width() / (float)modelspaceHeight);
        // The tile's height and width in model units. These are the model extent divided by how
        // many tiles of that size fit into the fitted image.
        float height = (float)modelspaceHeight / multHeight;
        float width = (float)modelspaceWidth / multWidth;
        // Offsets from the drawing's MinPoint, so tile origin (0,0) is the drawing's lower-left
        // corner.
        var minPoint = new ZenviNor.PointF((float)image.MinPoint.X + startPointX, (float)image.MinPoint.Y + startPointY);

        var viewPort = new CadVportTableObject();
        viewPort.Name = StringTable.Lookup(678663277);
        // The viewport is described by its centre, its height and its aspect ratio. The centre is
        // therefore half a tile in from minPoint on each axis.
        viewPort.CenterPoint.X = minPoint.X + width / 2;
        viewPort.CenterPoint.Y = minPoint.Y + height / 2;
        viewPort.ViewHeight = height;
        viewPort.ViewAspectRatio = width / height;

        // Only the first matching viewport is replaced. If none matches, the drawing is left
        // unchanged and the tile framing has no effect.
        for (int i = 0; i < image.ViewPorts.Count; i++)
        {
            var viewPortToRemove = (CadVportTableObject)image.ViewPorts[i];
            // Matches either the single unnamed viewport when it is the only one, or a viewport
            // whose lower-case name equals the looked-up string.
            if (viewPortToRemove != null && viewPortToRemove.Name == null && image.ViewPorts.Count == 1
                || viewPortToRemove != null && viewPortToRemove.Name != null && viewPortToRemove.Name != null
                && string.Equals(viewPortToRemove.Name.ToLowerInvariant(), StringTable.Lookup(678663295)))
            {
                image.ViewPorts[i] = viewPort;
                break;
            }
        }
    }

    /// <summary>
    /// Returns a Size2D ordered (height, width). Inputs below 1 are raised to 1 so the ratios below
    /// never divide by zero. When no CadOptions are loaded, the clamped input is returned as is.
    /// </summary>
    private Size2D Fit(float height, float width)
    {
        width = width < 1 ? 1 : width;
        height = height < 1 ? 1 : height;
        if (cadOptions == null)
        {
            Size2D defaultInfo = new Size2D(height, width);
            return defaultInfo;
        }
        else
        {
            // The ViewMode chosen by GetScaleType decides which branch resizes the image.
            ViewMode type = GetScaleType();

            // Resize rasterized image according to the cad options size
            CadOptions options = GetCadOptions();

            // Default >= 2000px
            if (type == ViewMode.None || type == ViewMode.ScaleFactor)
            {
                // Scales the longer side to 2000 and keeps the aspect ratio. Example: height 500,
                // width 1000 takes the else branch and gives height 2000 / 2 = 1000, width 2000.
                if (height > width)
                {
                    // Calc height
                    width = 2000f / (height / width);
                    height = 2000f;
                }
                else
                {
                    // Calc width
                    height = 2000f / (width / height);
                    width = 2000f;
                }

                // The scale factor multiplies the 2000-pixel result. With factor 0.5, the example
                // above becomes 500 by 1000.
                if (type == ViewMode.ScaleFactor)
                {
                    height *= options.ScaleFactor;
                    width *= options.ScaleFactor;
                }
            }
            else if (type == ViewMode.ByHeight)
            {
                // Calc scale factor
                float scaleFactor = (float)options.Height / height;
                // Keeps the aspect ratio. Example: a target height of 1000 for an input of 500 by
                // 800 gives a factor of 2, so the width becomes 1600.
                width *= scaleFactor;
                height = options.Height;
            }
            else if (type == ViewMode.ByWidth)
            {
                // Calc scale factor
                float scaleFactor = (float)options.Width / width;
                height *= scaleFactor;
                width = options.Width;
            }
            else if (type == ViewMode.WidthAndHeight)
            {
                // Both targets are used exactly as given, so the aspect ratio can change.
                width = options.Width;
                height = options.Height;
            }

            return new Size2D(height, width);
        }
    }

    /// <summary>
    /// Loading is handed to ResourceHost.GetHost().Invoke. The arguments array passes the handler
    /// itself, both option objects and the token, in that order.
    /// </summary>
    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken taskCancellationToken)
    {
        object[] arguments = new object[] { this, loadOptions, viewOptions, taskCancellationToken };
        ResourceHost.GetHost().Invoke(ResourceHost.GetResourceStream(), "=&Djo<)ls(", arguments);
    }

    /// <summary>
    /// Creates the RunScope that StopWork and ReleaseManaged use, linked to this load's token and
    /// logger.
    /// </summary>
    private void InitResourcesManager(CancellationToken taskCancellationToken)
    {
        SetResourcesManager(new RunScope(taskCancellationToken, Logger()));
    }

    /// <summary>
    /// FBX is skipped because its size comes from the CadOptions when it is loaded.
    /// </summary>
    private void UpdateCadSize()
    {
        if (GetHandledImageType() != FileType.FBX)
        {
            TryUpdateSize();
        }
    }

    private void LoadPayload(BaseViewOptions viewOptions)
    {
        // Every type except FBX is loaded from the source stream at the size stored in the file.
        if (GetHandledImageType() != FileType.FBX)
        {
            Payload(ImageLoader.LoadImage(SourceStream(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice()));
            return;
        }

        // For FBX, the CadOptions Width and Height are passed to the loader, so
        // viewOptions.CadOptions must not be null here.
        Payload(ImageLoader.LoadImageWithSize(SourceStream(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice(), viewOptions.CadOptions.Width, viewOptions.CadOptions.Height));
    }

    private void TryUpdateSize()
    {
        // Any failure while updating the size is swallowed, and the payload keeps its stored size.
        try
        {
            if (Payload() is EldeTix eldeTix)
            {
                Logger().Trace(StringTable.Lookup(678685595));
                eldeTix.UpdateSize(false);
                Logger().Trace(StringTable.Lookup(678685692));
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// The options must be stored before LoadPages runs, because render-mode selection and page
    /// building both read them.
    /// </summary>
    public override void Load(BaseViewOptions viewOptions)
    {
        LoadCommonOptions(viewOptions);

        // Load document
        LoadPages();
    }

    private void LoadPages()
    {
        // The order matters. LoadDocumentPagesInternal branches on the render mode, and the font
        // is applied after the pages are known.
        LoadCadRenderMode();
        LoadDocumentPagesInternal();
        ApplyDefaultFontName();
    }

    private void LoadDocumentPagesInternal()
    {
        // Clear layouts list
        viewInfos = new List<TextMetrics>();

        // Render selected layout only
        if (GetHandledImageType() == FileType.IFC
            || GetHandledImageType() == FileType.STL
            || GetHandledImageType() == FileType.DGN
            || GetHandledImageType() == FileType.IGS
            || GetHandledImageType() == FileType.HPG
            || GetHandledImageType() == FileType.PLT
            || GetHandledImageType() == FileType.OBJ
            || GetHandledImageType() == FileType.CF2)
        {
            // These types always produce exactly one page, with an empty name and the payload's
            // size. GetHandledImageLayouts skips such empty names.
            viewInfos.Add(new TextMetrics(string.Empty, Payload().Height, Payload().Width));
        }

        else if (GetHandledImageType() == FileType.DWF || GetHandledImageType() == FileType.DWFX)
        {
            // Render selected layout
            if (GetRenderMode() == RenderMode.SingleLayout)
            {
                // Throws if no DWF page has the requested name, compared without regard to case.
                viewInfos.Add(GetMetricsOfLayoutByName(GetCadOptions().LayoutName));
            }

            // Lets render ModelSpace, PaperSpace or Tiled layout
            else
            {
                // In every mode except SingleLayout, each DWF page becomes its own view info.
                viewInfos = GetPages();
            }
        }

        else if (GetHandledImageType() == FileType.DWG || GetHandledImageType() == FileType.DWT)
        {
            viewInfos = GetViewInfos();
        }

        else if (GetHandledImageType() == FileType.DXF)
        {
            // Render sheet with specified name, if set
            if (GetRenderMode() == RenderMode.SingleLayout)
            {
                // DXF layouts are filtered by GetLayoutsFromHandledImage, which keeps only layouts
                // whose blocks contain entities.
                viewInfos.Add(GetViewInfoOfLayoutByName(GetCadOptions().LayoutName));
            }
            else if (GetRenderMode() == RenderMode.LayoutsAndModelSpace)
            {
                viewInfos = GetLayoutsAndModelSpaceViewInfos();
            }
            else
            {
                // Plain DXF model-space rendering produces one page with the looked-up name and
                // the payload size.
                TextMetrics v = new TextMetrics(StringTable.Lookup(678685654), Payload().Height, Payload().Width);
                viewInfos.Add(v);
            }
        }
        else if (GetHandledImageType() == FileType.FBX)
        {
            // FBX gets one fixed 2000 by 2000 page, matching the default in ConfigurePage.
            viewInfos.Add(new TextMetrics(string.Empty, 2000f, 2000f));
        }
        else
        {
            // Unknown types fail at load time, so the page methods never see them.
            throw new NotSupportedException(string.Concat(StringTable.Lookup(678685474), GetHandledImageType()?.ToString(), StringTable.Lookup(678685463)));
        }
    }

    private void LoadCommonOptions(BaseViewOptions viewOptions)
    {
        // Load Cad specific options
        SetCadOptions(viewOptions.CadOptions);

        // Set custom font
        SetDefaultFontName(viewOptions.DefaultFontName);
    }

    private void ApplyDefaultFontName()
    {
        // A null or empty font name leaves the document's own font untouched.
        if (string.IsNullOrEmpty(GetDefaultFontName()))
        {
            return;
        }

        // Only DWG, DWT and DXF get the font. Other types ignore it without error.
        if (GetHandledImageType() == FileType.DWG
            || GetHandledImageType() == FileType.DWT
            || GetHandledImageType() == FileType.DXF)
        {
            SetDefaultFontNameEldeTix(GetDefaultFontName());
        }
    }

    /// <summary>
    /// Used for DXF. Each layout whose blocks contain entities becomes one page named after the
    /// layout.
    /// </summary>
    private List<TextMetrics> GetLayoutsAndModelSpaceViewInfos()
    {
        List<TextMetrics> viewInfos = new List<TextMetrics>();
        foreach (CadLayout layout in GetLayoutsFromHandledImage())
        {
            Size2D heightWidth = CalculatePageSizeFromCadLayout(layout);
            TextMetrics layoutViewInfo = new TextMetrics(layout.LayoutName, heightWidth);
            viewInfos.Add(layoutViewInfo);
        }

        return viewInfos;
    }

    /// <summary>
    /// Returns the first match by case-insensitive name. Throws if no layout with entities matches.
    /// </summary>
    private TextMetrics GetViewInfoOfLayoutByName(string layoutName)
    {
        foreach (CadLayout layout in GetLayoutsFromHandledImage())
        {
            // Lets look for layout in currently opened DXF
            if (layout.LayoutName.Equals(layoutName, StringComparison.OrdinalIgnoreCase))
            {
                // If found then we can prepare its size
                Size2D heightWidth = CalculatePageSizeFromCadLayout(layout);
                TextMetrics layoutViewInfo = new TextMetrics(layout.LayoutName, heightWidth);
                return layoutViewInfo;
            }
        }

        throw new GalnoRasViewerException(string.Format(StringTable.Lookup(678685551), layoutName));
    }

    /// <summary>
    /// Keeps only layouts whose block record, searched through nested blocks, contains at least one
    /// entity. Throws when the payload is not an EldeTix.
    /// </summary>
    private List<CadLayout> GetLayoutsFromHandledImage()
    {
        if (!(Payload() is EldeTix image))
        {
            throw new GalnoRasViewerException(StringTable.Lookup(678685350));
        }

        List<CadLayout> allLayouts = new List<CadLayout>();
        foreach (CadLayout layout in image.Layouts.Values)
        {
            // Exclude any layouts that don't have any entities inside them
            if (GetBlockTableRecordState(layout.BlockTableRecordHandle, image))
            {
                allLayouts.Add(layout);
            }
        }

        return allLayouts;
    }

    /// <summary>
    /// Depth-first search from the layout's block handle. Block entities owned by the popped handle
    /// are checked; one with entities ends the search with true, and one without is pushed so its
    /// own children are searched. Every pop scans all block entities.
    /// </summary>
    private static bool GetBlockTableRecordState(string blockHandle, EldeTix image)
    {
        Stack<string> stack = new Stack<string>();
        stack.Push(blockHandle);
        while (stack.Count != 0)
        {
            string recordBlock = stack.Pop();
            foreach (CadBlockEntity blockEntity in image.BlockEntities.ValuesTyped)
            {
                if (blockEntity.SoftOwner != recordBlock)
                    continue;

                // If we have any entities inside the layout
                if (blockEntity.Entities.Count > 0)
                {
                    return true;
                }

                // If no entities inside layout, lets give a look deeper
                stack.Push(blockEntity.BlockHandle);
            }
        }
        // Reached only when no owned block, at any depth, contains an entity.
        return false;
    }

    /// <summary>
    /// Builds the DWG and DWT page list according to the render mode.
    /// </summary>
    private List<TextMetrics> GetViewInfos()
    {
        List<TextMetrics> infos = new List<TextMetrics>();

        // Render tiled pages
        if (GetRenderMode() == RenderMode.Tiled)
        {
            infos = GetViewInfosTiled();
        }
        else if (GetRenderMode() == RenderMode.LayoutsAndModelSpace)
        {
            // Returns straight away. Unlike DXF, this path uses GetCadLayouts, which filters
            // through the blocks table.
            return GetLayoutsViewInfos();
        }
        else if (GetRenderMode() == RenderMode.SingleLayout)
        {
            // Throws if no layout with entities matches the name, compared without regard to case.
            TextMetrics info = GetCadLayoutViewInfoByName(GetCadOptions().LayoutName);
            infos.Add(info);
        }
        // Simple rendering
        else
        {
            // Model-space rendering produces one page with the looked-up name and the payload
            // size.
            TextMetrics info = new TextMetrics(StringTable.Lookup(678685654), Payload().Height, Payload().Width);
            infos.Add(info);
        }

        return infos;
    }

    private List<TextMetrics> GetLayoutsViewInfos()
    {
        List<TextMetrics> infos = new List<TextMetrics>();
        foreach (CadLayout layout in GetCadLayouts())
        {
            Size2D heightWidth = CalculatePageSizeFromCadLayout(layout);
            TextMetrics layoutViewInfo = new TextMetrics(layout.LayoutName, heightWidth);
            infos.Add(layoutViewInfo);
        }

        return infos;
    }

    private TextMetrics GetCadLayoutViewInfoByName(string layoutName)
    {
        foreach (CadLayout layout in GetCadLayouts())
        {
            if (layout.LayoutName.Equals(layoutName, StringComparison.OrdinalIgnoreCase))
            {
                Size2D heightWidth = CalculatePageSizeFromCadLayout(layout);
                return new TextMetrics(layout.LayoutName, heightWidth);
            }
        }

        throw new GalnoRasViewerException(string.Format(StringTable.Lookup(678685551), layoutName));
    }

    /// <summary>
    /// Produces one page per tile, sized to the tile's pixel height and width. ApplyTile and
    /// ConfigurePage later use the same tile list by index.
    /// </summary>
    private List<TextMetrics> GetViewInfosTiled()
    {
        List<TextMetrics> infos = new List<TextMetrics>();

        // If tile options were not specified by user, then its an unexpected behaviour and we should throw an exception
        if (GetCadOptions().Tiles == null)
        {
            // Tiled mode is only chosen when Tiles is non-empty, so reaching this point means the
            // options changed after the mode was set.
            throw new InvalidOperationException(StringTable.Lookup(678685384));
        }

        foreach (Tile tile in GetCadOptions().Tiles)
        {
            Size2D newOne = new Size2D(tile.Height, tile.Width);
            TextMetrics uInfo = new TextMetrics(StringTable.Lookup(678685654), newOne);
            infos.Add(uInfo);
        }
        return infos;
    }

    /// <summary>
    /// A layout is kept only when a blocks-table record points to it and that record's block name
    /// maps to a block entity with at least one entity. Only the first record pointing to a layout
    /// is checked.
    /// </summary>
    private List<CadLayout> GetCadLayouts()
    {
        if (!(Payload() is EldeTix image))
        {
            throw new GalnoRasViewerException(StringTable.Lookup(678685350));
        }

        List<CadLayout> allLayouts = new List<CadLayout>();
        foreach (CadLayout layout in image.Layouts.Values)
        {
            foreach (CadBlockTableObject blockTableRecordObject in image.BlocksTables)
            {
                if (string.Equals(blockTableRecordObject.HardPointerToLayout, layout.ObjectHandle))
                {
                    // A missing or empty block drops the layout, and no later record for that
                    // layout is checked.
                    if (!image.BlockEntities.ContainsKey(blockTableRecordObject.BlockName) || image.BlockEntities[blockTableRecordObject.BlockName].Entities.Count <= 0)
                        break;
                    allLayouts.Add(layout);
                    break;
                }
            }

        }

        return allLayouts;
    }

    /// <summary>
    /// Throws when the payload is not a DwfImage. Also throws if any page has empty or infinite
    /// extents.
    /// </summary>
    private List<TextMetrics> GetPages()
    {
        List<TextMetrics> infos = new List<TextMetrics>();
        DwfImage image = Payload() as DwfImage;
        if (image == null)
            throw new GalnoRasViewerException(StringTable.Lookup(678685350));

        foreach (var page in image.Pages)
        {
            Size2D heightWidth = CalculatePageSizeFromDwfPage(page);
            TextMetrics info = new TextMetrics(page.Name, heightWidth);
            infos.Add(info);
        }

        return infos;
    }

    /// <summary>
    /// Returns the first DWF page whose name matches without regard to case. Otherwise throws,
    /// using the same message as the CAD layout lookups.
    /// </summary>
    private TextMetrics GetMetricsOfLayoutByName(string layoutName)
    {
        DwfImage image = Payload() as DwfImage;
        if (image == null)
            throw new GalnoRasViewerException(StringTable.Lookup(678685350));

        foreach (var page in image.Pages)
        {
            // Found it
            if (page.Name.Equals(layoutName, StringComparison.OrdinalIgnoreCase))
            {
                Size2D heightWidth = CalculatePageSizeFromDwfPage(page);
                TextMetrics info = new TextMetrics(page.Name, heightWidth);
                return info;
            }
        }

        throw new GalnoRasViewerException(string.Format(StringTable.Lookup(678685551), layoutName));
    }

    /// <summary>
    /// Turns a layout's extents into a page size ordered (height, width). Inches and millimetres
    /// are converted at 300 per inch and rounded. Any other paper unit uses the raw extent,
    /// truncated to whole numbers.
    /// </summary>
    private Size2D CalculatePageSizeFromCadLayout(CadLayout layout)
    {
        if (layout == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678685287));
        }

        const double scalingFactor = 300;
        const double epsilon = 0.00001;
        const double infinity = 1e+20;

        // When CAD file contains empty layout and has MaxExtents == MinExtents == [0;0]
        // In this case our computations will be invalid on next stages
        if (Math.Abs(layout.MaxExtents.Y) < epsilon && Math.Abs(layout.MaxExtents.X) < epsilon ||
            Math.Abs(layout.MaxExtents.Y + infinity) < epsilon ||
            Math.Abs(layout.MaxExtents.X + infinity) < epsilon ||
            Math.Abs(layout.MinExtents.Y - infinity) < epsilon ||
            Math.Abs(layout.MinExtents.X - infinity) < epsilon)
        {
            // Falls back to the payload size in three cases: both maxima are near zero, which
            // means an empty layout, or a maximum is near -1e20, or a minimum is near +1e20. These
            // markers mean the extents were never set.
            return new Size2D(Payload().Height, Payload().Width);
        }

        double coefficient = layout.MaxExtents.X - layout.MinExtents.X;
        double multiplier = layout.MaxExtents.Y - layout.MinExtents.Y;

        int height, width;
        if (layout.PlotPaperUnits == CadPlotPaperUnits.PlotInInches)
        {
            // Example: an extent of 11 inches gives 11 × 300 + 0.5, which truncates to 3300.
            height = CalculatePageHeight(multiplier, scalingFactor);
            width = CalculatePageHeight(coefficient, scalingFactor);
        }
        else if (layout.PlotPaperUnits == CadPlotPaperUnits.PlotInMillimeters)
        {
            // Example: an extent of 210 mm converts to 8.2677 inches, times 300 gives 2480.3, and
            // adding 0.5 then truncating gives 2480.
            height = CalculatePageHeightFromMilimeters(multiplier, scalingFactor);
            width = CalculatePageHeightFromMilimeters(coefficient, scalingFactor);
        }
        else
        {
            height = (int)multiplier;
            width = (int)coefficient;
        }

        return new Size2D(height, width);
    }

    /// <summary>
    /// Unlike the CAD version, this has no fallback. Non-positive or infinite extents throw.
    /// </summary>
    private Size2D CalculatePageSizeFromDwfPage(DwfPage layout)
    {
        double coefficient = layout.MaxPoint.X - layout.MinPoint.X;
        double multiplier = layout.MaxPoint.Y - layout.MinPoint.Y;
        float height = (float)multiplier;
        float width = (float)coefficient;
        if (coefficient <= 0 || multiplier <= 0 || float.IsPositiveInfinity(height) || float.IsPositiveInfinity(width))
        {
            throw new GalnoRasViewerException(StringTable.Lookup(678685308));
        }

        return new Size2D(height, width);
    }

    private static int CalculatePageHeight(double multiplier, double coefficient)
    {
        // Adding 0.5 before the integer cast rounds positive results to the nearest whole number.
        // The two arguments are simply multiplied, so their order does not matter.
        return (int)(coefficient * multiplier + 0.5);
    }

    private static int CalculatePageHeightFromMilimeters(double coefficientMm, double multiplier)
    {
        // 0.0393701 is the number of inches in one millimetre.
        double coefficientInch = coefficientMm * 0.0393701;
        return (int)(multiplier * coefficientInch + 0.5);
    }

    /// <summary>
    /// Throws when the payload is not an EldeTix. Callers only reach this for DWG, DWT and DXF.
    /// </summary>
    private void SetDefaultFontNameEldeTix(string defaultFontName)
    {
        if (Payload() is EldeTix eldeTix)
        {
            eldeTix.DefaultFont = defaultFontName;
        }
        else
            throw new GalnoRasViewerException(StringTable.Lookup(678685065));
    }

    /// <summary>
    /// The checks run in priority order: tiles, then a layout name, then RenderLayouts, then model
    /// space. When a higher check matches but the file type is not listed under it, renderMode is
    /// left unchanged, and the lower checks are never tried.
    /// </summary>
    private void LoadCadRenderMode()
    {
        if (GetCadOptions().Tiles != null && GetCadOptions().Tiles.Count > 0)
        {
            if (GetHandledImageType() == FileType.DWG
                || GetHandledImageType() == FileType.DWT)
            {
                SetCadRenderMode(RenderMode.Tiled);
            }
        }
        else if (!string.IsNullOrEmpty(GetCadOptions().LayoutName))
        {
            if (GetHandledImageType() == FileType.DWG
                || GetHandledImageType() == FileType.DWT
                || GetHandledImageType() == FileType.DWF
                || GetHandledImageType() == FileType.DWFX
                || GetHandledImageType() == FileType.DXF)
            {
                SetCadRenderMode(RenderMode.SingleLayout);
            }
        }
        else if (GetCadOptions().RenderLayouts)
        {
            if (GetHandledImageType() == FileType.DWG
                || GetHandledImageType() == FileType.DWT
                || GetHandledImageType() == FileType.DXF
                || GetHandledImageType() == FileType.DWFX
                || GetHandledImageType() == FileType.DWF)
            {
                SetCadRenderMode(RenderMode.LayoutsAndModelSpace);
            }
        }
        else
        {
            // Reached only when none of tiles, layout name or RenderLayouts is set, whatever the
            // file type.
            SetCadRenderMode(RenderMode.ModelSpace);
        }
    }

    /// <summary>
    /// Needs Load to have run. The cancellation token is checked before each step and inside every
    /// loop.
    /// </summary>
    protected override ViewInfo CreateViewInfo(CancellationToken taskCancellationToken)
    {
        CancellationTokenExtensions.TraceAndThrowIfCancelled(taskCancellationToken, Logger());

        List<Layer> layers = GetHandledImageLayers(taskCancellationToken);

        List<Layout> layouts = GetHandledImageLayouts(taskCancellationToken);

        List<Page> pages = GetHandledImagePages(taskCancellationToken);

        // Layers, layouts and pages are built in this order and packaged with the file type.
        return new CadViewInfo(GetHandledImageType(), pages, layers, layouts);
    }

    private List<Layer> GetHandledImageLayers(CancellationToken taskCancellationToken)
    {
        CancellationTokenExtensions.TraceAndThrowIfCancelled(taskCancellationToken, Logger());

        // Only these five types report layers. Any other type gets an empty list instead of the
        // exception GetLayers would throw.
        if (GetHandledImageType() == FileType.DWG
            || GetHandledImageType() == FileType.DWT
            || GetHandledImageType() == FileType.DXF
            || GetHandledImageType() == FileType.DWF
            || GetHandledImageType() == FileType.DWFX)
        {
            List<Layer> layers = new List<Layer>();
            foreach (Layer layer in GetLayers())
            {
                CancellationTokenExtensions.TraceAndThrowIfCancelled(taskCancellationToken, Logger());

                layers.Add(new Layer(layer.Name, layer.Visible));
            }

            return layers;
        }

        return new List<Layer>();
    }

    /// <summary>
    /// Copies view infos into layouts. It throws before Load, and skips entries with empty names,
    /// such as the single page of IFC, STL or FBX.
    /// </summary>
    private List<Layout> GetHandledImageLayouts(CancellationToken taskCancellationToken)
    {
        if (viewInfos == null)
            throw new GalnoRasViewerException(StringTable.Lookup(678685145));

        List<Layout> layouts = new List<Layout>();
        foreach (TextMetrics viewInfo in viewInfos)
        {
            CancellationTokenExtensions.TraceAndThrowIfCancelled(taskCancellationToken, Logger());

            if (!string.IsNullOrEmpty(viewInfo.Text()))
            {
                layouts.Add(new Layout(viewInfo.Text(), viewInfo.Height(), viewInfo.Width()));
            }
        }

        return layouts;
    }

    /// <summary>
    /// Describes every page at its configured pixel size, by running ConfigurePage page by page on
    /// one shared options object.
    /// </summary>
    private List<Page> GetHandledImagePages(CancellationToken taskCancellationToken)
    {
        CancellationTokenExtensions.TraceAndThrowIfCancelled(taskCancellationToken, Logger());

        int i;
        // Created once. ConfigurePage overwrites Layouts and the page size on each pass, so every
        // page reads only its own values.
        CadRasterizationOptions options = CreateRasterizationOptions();
        List<Page> pages = new List<Page>();
        for (i = 1; i <= CountPages(); i++)
        {
            CancellationTokenExtensions.TraceAndThrowIfCancelled(taskCancellationToken, Logger());

            ConfigurePage(options, i);
            // The float sizes are truncated to whole pixels.
            int width = (int)options.PageWidth;
            int height = (int)options.PageHeight;
            // Zero sizes are raised to 1, so each page reports at least 1 by 1. This includes the
            // case where a Pc3 file leaves the page size unset.
            if (width == 0)
            {
                width = 1;
            }

            if (height == 0)
            {
                height = 1;
            }

            pages.Add(new Page(i, true, width, height));
        }

        return pages;
    }

    protected override void ReleaseManaged(bool disposing)
    {
        if (disposing)
        {
            // Needs InitResourcesManager to have run, because the RunScope is disposed without a
            // null check.
            GetResourcesManager().Dispose();
        }

        base.ReleaseManaged(disposing);
    }
}
