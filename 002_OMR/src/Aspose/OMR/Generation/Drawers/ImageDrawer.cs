/*
 * Draws a template config into page bitmaps and builds the matching recognition template.
 * DrawPages takes each page through the same steps: merge the page's overrides into the global
 * settings, size and clear a new canvas, make fonts and pens and pass them to DefaultSetter, lay
 * out the element tree through the DesignDirector, then draw markers and an optional barcode. The
 * first page creates the TemplateCreator and DesignDirector, and later pages reuse them. Generate
 * must come after DrawPages, because it disposes the graphics and exports the results.
 */
using Aspose.OMR.Api;
using Aspose.OMR.Api.Plugins;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.Drawers.Helpers;
using Aspose.OMR.Generation.WritingSystems;
using Aspose.OMR.Model.Elementary;
using Aspose.OMR.OMRFile;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace Aspose.OMR.Generation.Drawers;

using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Color = System.Drawing.Color;

internal sealed class ImageDrawer : PageRendererBase
{
    private readonly BaseMovementVector movementVector;
    private List<PluginContent> plugInCollection;
    private bool hasBarcodeValue;
    internal ImageCollection Images;

    /// <summary>
    /// Ratio of rightOffset to topOffset in SetupPage.
    /// </summary>
    private readonly float NearestLine = 0.8f;

    internal ImageDrawer(GenerationResult generationResult, GlobalPageSettings globalPageSettings, DefaultSetter defaultSetter, BaseMovementVector vector, ImageCollection imageCollection, List<PluginContent> pluginCollection = null) : base(defaultSetter)
    {
        SetGenerationResult(generationResult);
        pageSettings = globalPageSettings;
        movementVector = vector;
        plugInCollection = pluginCollection;
        Images = imageCollection;
    }

    private BaseMovementVector GetMovementVector() => movementVector;

    /// <summary>
    /// paperHeightMm has to be set before SetPageDimensions, which subtracts it when computing
    /// leftOffset; the canvas is then made at the resulting size.
    /// </summary>
    private void PreparePage(GlobalPageSettings settings)
    {
        paperWidthMm = settings.PageMarginLeft;
        paperHeightMm = settings.PageMarginRight;
        SetPageDimensions(settings);
        graphics = CreateCanvas(pageHeight, pageWidth);
    }

    internal Graphics CreateCanvas(int height, int width)
    {
        // Each call replaces pageImage with a new white 32-bit ARGB bitmap; earlier pages were
        // already added to pageImages by DrawPage.
        pageImage = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        pageImage.SetResolution(300, 300);
        Graphics canvas = Graphics.FromImage(pageImage);
        canvas.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        canvas.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        canvas.Clear(Color.White);
        return canvas;
    }

    /// <summary>
    /// Returns this page's merged settings. On the first page it also sets the page index to 1 and
    /// creates the TemplateCreator and DesignDirector that every later page reuses.
    /// </summary>
    private GlobalPageSettings SetupPage(PageConfig pageConfig, TemplateValidator validator, bool firstPage)
    {
        GlobalPageSettings settings = MergePageSettings(pageConfig, pageSettings);
        PreparePage(settings);
        CreateRenderingResources(settings);
        if (firstPage)
        {
            SetCurrentPageIndex(1);
            SetTemplateCreator(new TemplateCreator(StringResolver.Lookup(-1098458952), pageHeight, pageWidth, plugInCollection));
            SetDesignDirector(new DesignDirector(GetMovementVector(), GetDefaultSetter(), graphics, GetTemplateCreator(), this, GetGenerationResult(), settings, plugInCollection));
        }
        else
        {
            GetDesignDirector().SetContext(graphics, settings);
        }
        // The offsets follow the title font's measured height, rounded up at each step. E.g. a
        // height of 20 gives topOffset ceil(27.0) = 27 and rightOffset ceil(21.6) = 22.
        Size size = PrecisionHelper.CeilSize(graphics.MeasureString(StringResolver.Lookup(-1098458997), titleFont));
        topOffset = PrecisionHelper.Int((float)size.Height * 1.35f);
        rightOffset = PrecisionHelper.Int((float)topOffset * NearestLine);

        validator.ApplyEmptyLineHeights(this);
        return settings;
    }

    /// <summary>
    /// Makes a new brush, new fonts and a new bubble pen for every page from the merged settings.
    /// The bubble diameter for the chosen size becomes lineSpacing and is passed to DefaultSetter
    /// with the rest.
    /// </summary>
    private void CreateRenderingResources(GlobalPageSettings settings)
    {
        fillBrush = new SolidBrush(Color.Black);
        titleFont = new Font(settings.FontFamily, settings.FontSize, FontStyleExtensions.ToDrawingFontStyle(settings.FontStyle));
        TextDrawingExtensions.SetFont(titleFont);
        Color bubbleColor = Color.FromName(settings.BubbleColor.ToString());
        borderPen = new Pen(bubbleColor, 3f);
        // Body text uses the same fallback font family key as DefaultSetter.FontFamilyOrDefault,
        // at size 8.
        bodyFont = new Font(StringResolver.Lookup(-1098460364), 8, FontStyleExtensions.ToDrawingFontStyle(settings.FontStyle));
        lineSpacing = BubbleSheetRenderer.GetBubbleDiameter(settings.BubbleSize);
        bottomOffset = 75;
        GetDefaultSetter().SetRenderingResources(fillBrush, titleFont, borderPen, bodyFont, lineSpacing);
    }

    /// <summary>
    /// A single-page template skips the per-page barcode and extra template pages. With more pages,
    /// each page gets a barcode carrying its page number, pages after the first add a template
    /// page, and the loop stops after index 9, so any pages beyond the tenth are not drawn.
    /// </summary>
    internal void DrawPages(TemplateConfig template, TemplateValidator validator, string barcodeValue)
    {
        hasBarcodeValue = !string.IsNullOrWhiteSpace(barcodeValue);
        graphicsStack = new List<Graphics>();
        pageCount = 1;
        if (template.Children.Count == 1)
        {
            PageConfig pageConfig = template.Children[0] as PageConfig;
            GlobalPageSettings settings = SetupPage(pageConfig, validator, true);
            DrawPage(pageConfig, settings);
            // The graphics must be on graphicsStack before DrawMarkers, which draws on
            // graphicsStack[pageIndex].
            graphicsStack.Add(graphics);
            DrawMarkers(settings, 0, barcodeValue);
            return;
        }
        for (int i = 0; i < template.Children.Count; i++)
        {
            PageConfig pageConfig = template.Children[i] as PageConfig;
            GlobalPageSettings settings = SetupPage(pageConfig, validator, i == 0);
            // pageCount is still 1 on the first page, whose template page already exists in the
            // TemplateCreator; it goes up by one after each page is drawn.
            if (pageCount > 1)
            {
                GetTemplateCreator().page = GetTemplateCreator().template.AddPage(pageWidth, pageHeight);
            }
            // The page-number barcode goes into the page config's own child list before layout, so
            // it is laid out with the other elements.
            pageConfig.Children.Add(CreatePageBarcode());
            DrawPage(pageConfig, settings);
            pageCount++;
            graphicsStack.Add(graphics);
            DrawMarkers(settings, i, barcodeValue);
            if (i == 9)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Releases the graphics, then exports. An export failure sets error code 4 with the exception
    /// message appended, but the page images are still returned. The first image also becomes
    /// TemplateImage, and pageImages is then reset to a new list.
    /// </summary>
    internal GenerationResult Generate()
    {
        ReleaseGraphics();
        try
        {
            GetGenerationResult().layout = GetTemplateCreator().template;
            GetGenerationResult().Template = GetTemplateCreator().Export(hasBarcodeValue);
            // The warning sequence lists the names of all elements on all template pages, page by
            // page.
            GetGenerationResult().SetWarningSequence(from page in this.GetTemplateCreator().template.Pages
                       from e in page.Elements
                       select e.Name);
        }
        catch (Exception ex)
        {
            GetGenerationResult().ErrorCode = 4;
            GetGenerationResult().ErrorMessage = StringResolver.Lookup(-1098458907) + ex.Message;
        }
        GetGenerationResult().TemplateImage = pageImages[0];
        GetGenerationResult().MultipageTemplateImages = pageImages;
        pageImages = new List<Bitmap>();
        return GetGenerationResult();
    }

    private void DrawPage(PageConfig pageConfig, GlobalPageSettings settings)
    {
        ElementBuilder parent = new ElementBuilder(GetMovementVector(), GetDefaultSetter(), graphics, GetTemplateCreator(), this, GetGenerationResult(), GetDesignDirector(), settings);
        BaseElementDesigner designer = GetDesignDirector().CreateDesigner(parent, pageConfig, null);
        // The content area starts at the left margin and pageScale below the top, is leftOffset
        // wide, and leaves pageScale free at top and bottom. E.g. portrait A4 with both margins at
        // 100 gives (100, 120, 2280, 3268).
        Rectangle r = new Rectangle(paperWidthMm, pageScale, leftOffset, pageHeight - pageScale * 2);
        CoordinateMap coordinateMap = designer.Allocate(new CoordinateMap(r));
        coordinateMap.MarkAsValid();
        pageImage.Tag = StringResolver.Lookup(-1098457284) + pageCount;
        pageImages.Add(pageImage);
    }

    private void ReleaseGraphics()
    {
        this.fillBrush.Dispose();
        foreach (Graphics current in graphicsStack)
        {
            current.Save();
            current.Dispose();
        }
    }

    /// <summary>
    /// The first rectangle set of each pair is painted white and the second black. Corner reference
    /// points come from the black corner rectangles with offset 0. Rotation points use an offset
    /// equal to the number of white corner rectangles.
    /// </summary>
    private void DrawMarkers(GlobalPageSettings settings, int pageIndex, string barcodeValue)
    {
        RotationMarkerLayout markerLayout = new RotationMarkerLayout(pageImage.Width, pageImage.Height);
        RotationPointPosition rotationPointPosition = settings.ReferencePoints.RotationMarkerPosition;
        if (rotationPointPosition == RotationPointPosition.NotSet)
        {
            // An unset rotation position falls back to TopRight1, and the chosen position is
            // recorded in the template.
            rotationPointPosition = RotationPointPosition.TopRight1;
        }
        GetTemplateCreator().AddRotationPointPosition(rotationPointPosition);
        Tuple<Rect[], Rect[]> tuple = markerLayout.ComputeMarkerRects(settings);
        TemplateCreator templateCreator;
        Tuple<Rect[], Rect[]> tuple2 = markerLayout.GetRotationMarkers(rotationPointPosition);
        ReferenceOmrElement[] pageRefPoints = markerLayout.CreateFieldArray(tuple.Item2, FieldSource.Corner, 0);
        GetTemplateCreator().AddReferencePoints(pageRefPoints);
        ClearRectangles(tuple.Item1, pageIndex);
        FillRectangles(tuple.Item2, pageIndex);
        ReferenceOmrElement[] rotationRefPoints = markerLayout.CreateFieldArray(tuple2.Item2, FieldSource.Rotation, tuple.Item1.Length);
        GetTemplateCreator().AddReferencePoints(rotationRefPoints);
        ClearRectangles(tuple2.Item1, pageIndex);
        FillRectangles(tuple2.Item2, pageIndex);
        // With a barcode value, the barcode area is cleared and laid out in a separate
        // TemplateCreator. Its elements are copied into the current page, and that template, with
        // both sets of reference points, is exported as rawLayout.
        if (string.IsNullOrEmpty(barcodeValue))
        {
            return;
        }
        BarcodeConfig barcodeConfig;
        Rect barcodeRect;
        barcodeConfig = markerLayout.GetBarcodeBounds(settings, barcodeValue, out barcodeRect);
        ClearRectangles(new Rect[]
        {
            barcodeRect
        }, pageIndex);
        templateCreator = CreateBarcodeTemplate(barcodeConfig);
        GetTemplateCreator().page.Elements.AddRange(templateCreator.page.Elements);
        templateCreator.AddReferencePoints(pageRefPoints);
        templateCreator.AddReferencePoints(rotationRefPoints);
        GetGenerationResult().rawLayout = templateCreator.Export(hasBarcodeValue);
        GetGenerationResult().rawSource = barcodeConfig.Name;
    }

    private void ClearRectangles(Rect[] rects, int pageIndex)
    {
        using SolidBrush whiteBrush = new SolidBrush(Color.White);
        for (int i = 0; i < rects.Length; i++)
        {
            // Float coordinates are truncated toward zero, so 10.9 is drawn at 10.
            Rectangle rect = new Rectangle((int)rects[i].X, (int)rects[i].Y, (int)rects[i].Width, (int)rects[i].Height);
            graphicsStack[pageIndex].FillRectangle(whiteBrush, rect);
        }
    }

    private void FillRectangles(Rect[] rects, int pageIndex)
    {
        using SolidBrush brush = new SolidBrush(Color.Black);
        foreach (Rect value in rects)
        {
            Rectangle rect = new Rectangle((int)value.X, (int)value.Y, (int)value.Width, (int)value.Height);
            graphicsStack[pageIndex].FillRectangle(brush, rect);
        }
    }

    /// <summary>
    /// Lays out the barcode in a new TemplateCreator with the global page settings rather than this
    /// page's merged ones, inside the same content rectangle as DrawPage.
    /// </summary>
    private TemplateCreator CreateBarcodeTemplate(BarcodeConfig barcodeConfig)
    {
        TemplateCreator templateCreator = new TemplateCreator(StringResolver.Lookup(-1098458952), pageHeight, pageWidth);
        ElementBuilder parent = new ElementBuilder(GetMovementVector(), GetDefaultSetter(), graphics, templateCreator, this, GetGenerationResult(), GetDesignDirector(), pageSettings);
        BaseElementDesigner designer = GetDesignDirector().CreateDesigner(parent, barcodeConfig, null);
        CoordinateMap coordinateMap = new CoordinateMap(new Rectangle(paperWidthMm, pageScale, leftOffset, pageHeight - pageScale * 2));
        CoordinateMap coordinateMap2 = designer.Allocate(coordinateMap);
        coordinateMap2.MarkAsValid();
        return templateCreator;
    }

    private int GetPaperHeight(PaperSize paperSize)
    {
        // Pixel heights per paper size; a size not listed keeps the A4 value.
        int num = 3508;
        if (paperSize == PaperSize.Letter)
        {
            num = 3295;
        }
        else if (paperSize == PaperSize.A4)
        {
            num = 3508;
        }
        else if (paperSize == PaperSize.Legal)
        {
            num = 4205;
        }
        else if (paperSize == PaperSize.Tabloid)
        {
            num = 5102;
        }
        else if (paperSize == PaperSize.p8519)
        {
            num = 5702;
        }
        else if (paperSize == PaperSize.p8521)
        {
            num = 6302;
        }
        else if (paperSize == PaperSize.A3)
        {
            num = 4961;
        }
        return num;
    }

    private int GetPaperWidth(PaperSize paperSize)
    {
        int num = 2480;
        if (paperSize == PaperSize.Letter)
        {
            num = 2551;
        }
        else if (paperSize == PaperSize.A4)
        {
            num = 2480;
        }
        else if (paperSize == PaperSize.Legal)
        {
            num = 2551;
        }
        else if (paperSize == PaperSize.Tabloid)
        {
            num = 3295;
        }
        else if (paperSize == PaperSize.p8519)
        {
            num = 2551;
        }
        else if (paperSize == PaperSize.p8521)
        {
            num = 2551;
        }
        else if (paperSize == PaperSize.A3)
        {
            num = 3508;
        }
        return num;
    }

    /// <summary>
    /// Landscape swaps the height and width lookups, raises pageScale from 120 to 180 and moves the
    /// left margin in by 40. leftOffset is the width left after both margins: portrait A4 with
    /// margins of 100 gives 2480 - 100 - 100 = 2280, and landscape gives 3508 - 140 - 100 = 3268.
    /// </summary>
    private void SetPageDimensions(GlobalPageSettings settings)
    {
        pageScale = 120;
        if (settings.Orientation == Orientation.Vertical)
        {
            pageHeight = GetPaperHeight(settings.PaperSize);
            pageWidth = GetPaperWidth(settings.PaperSize);
            paperWidthMm = settings.PageMarginLeft;
            leftOffset = pageWidth - paperWidthMm - paperHeightMm;
            return;
        }
        pageHeight = GetPaperWidth(settings.PaperSize);
        pageWidth = GetPaperHeight(settings.PaperSize);
        pageScale += 60;
        paperWidthMm = settings.PageMarginLeft + 40;
        leftOffset = pageWidth - paperWidthMm - paperHeightMm;
    }

    /// <summary>
    /// The barcode is 150 high and centred vertically, because 75 is half its height, and it starts
    /// 160 from the right edge. On portrait A4 this gives Y = 1754 - 75 = 1679 and X = 2320.
    /// </summary>
    private BarcodeConfig CreatePageBarcode()
    {
        BarcodeConfig barcodeConfig = new BarcodeConfig();
        barcodeConfig.Height = 150;
        barcodeConfig.Y = pageHeight / 2 - 75;
        barcodeConfig.X = pageWidth - 160;
        barcodeConfig.Value = StringResolver.Lookup(-1098457284) + pageCount;
        barcodeConfig.Name = StringResolver.Lookup(-1098457284) + pageCount;
        GetDefaultSetter().ApplyConfigDefaults(barcodeConfig);
        return barcodeConfig;
    }

    /// <summary>
    /// Unlike the rectangle in DrawPage, its height subtracts pageScale only once.
    /// </summary>
    internal Rectangle GetContentRectangle()
    {
        Size size = new Size(leftOffset, pageHeight - pageScale);
        Point point = new Point(paperWidthMm, pageScale);
        return new Rectangle(point, size);
    }

    /// <summary>
    /// Starts from a clone of the global settings, and only fields the page sets override it;
    /// NotSet, or -1 for margins, means unset.
    /// </summary>
    internal GlobalPageSettings MergePageSettings(PageConfig pageConfig, GlobalPageSettings settings)
    {
        GlobalPageSettings result = settings.Clone();
        if (pageConfig.Orientation != Orientation.NotSet)
        {
            result.Orientation = pageConfig.Orientation;
        }
        if (pageConfig.PaperSize != PaperSize.NotSet)
        {
            result.PaperSize = pageConfig.PaperSize;
        }
        if (pageConfig.LeftMargin != -1)
        {
            result.PageMarginLeft = pageConfig.LeftMargin;
        }
        if (pageConfig.RightMargin != -1)
        {
            result.PageMarginRight = pageConfig.RightMargin;
        }
        if (pageConfig.RotationPointPosition != RotationPointPosition.NotSet)
        {
            result.ReferencePoints.RotationMarkerPosition = pageConfig.RotationPointPosition;
        }
        return result;
    }
}
