/*
 * Builds CAD rasterization options from load and convert options and attaches them to the image
 * options as their vector rasterization options. ApplyCadOptions picks a page-size path by the
 * type of the convert options. Image options give a size in pixels, page-size options give a size
 * in points, and anything else uses the default size with fixed resolutions. Each path ends in a
 * SetPageSize overload that gets the size from a GetPageSize overload and swaps width and height
 * when the active page of an EldeTix image is rotated. That overload also turns both automatic
 * layout scaling and NoScaling off, and the colours, CTB sources and draw type are then copied
 * from the CAD load options.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;
using System;
using System.Collections.Generic;

/// <summary>
/// Maps GalnoRas load and convert options onto ZenviNor rasterization options: layouts, page
/// size, orientation and colours.
/// </summary>
internal static class CadPageSetup
{

    /// <summary>
    /// Load options that are not CadLoadOptions are replaced by a fresh CadLoadOptions, so layouts,
    /// colours and draw type then come from that object's defaults.
    /// </summary>
    public static void ApplyCadOptions(ZenviNor.ImageOptions.ImageOptionsBase imageOptions, ZenviNor.Image image, GalnoRas.Conversion.Options.Load.LoadOptions loadOptions, QuavaLioptions quavaLioptions)
    {
        ImageQuavaLioptions imageQuavaLioptions;
        CadRasterizationOptions rasterization = new CadRasterizationOptions();
        GalnoRas.Conversion.Options.Load.CadLoadOptions cadLoadOptions = loadOptions is GalnoRas.Conversion.Options.Load.CadLoadOptions cadOptions ? cadOptions : new GalnoRas.Conversion.Options.Load.CadLoadOptions();
        // Layouts are set only for a non-null, non-empty name array; otherwise Layouts is left as
        // the new options object has it.
        if (cadLoadOptions.LayoutNames != null) 
        {
            if (cadLoadOptions.LayoutNames.Length != 0) 
            {
                rasterization.Layouts = cadLoadOptions.LayoutNames;
            }
        }
        // Image options are tested first, so an object that is both image options and page-size
        // options takes the pixel path.
        if (((object)(imageQuavaLioptions = quavaLioptions as ImageQuavaLioptions)) != null) 
        {
            SetPageSize(image, imageQuavaLioptions, rasterization);
        }
        else { 
            // With neither kind, the pixel path runs with zero width and height, so GetPageSize
            // falls back to the layout's plot paper size or the default size.
            if (quavaLioptions is IPageSizeQuavaLioptions pageSizeOptions)
            {
                SetPageSize(image, pageSizeOptions, rasterization);
            } else 
            SetPageSize(image, DefaultWidthInPoints, DefaultHeightInPoints, rasterization, 0x60, 0x60, 0, 0);
        }
        // Colours pass through their ARGB integer, so alpha is carried over as well.
        rasterization.BackgroundColor = ZenviNor.Color.FromArgb(cadLoadOptions.BackgroundColor.ToArgb());
        rasterization.CtbSources = cadLoadOptions.CtbSources;
        // Only these two modes are mapped. Any other GalnoRas draw type falls back to
        // UseDrawColor.
        Dictionary<GalnoRas.Conversion.Options.Load.CadDrawTypeMode, ZenviNor.FileFormats.Cad.CadDrawTypeMode> drawTypes = new Dictionary<GalnoRas.Conversion.Options.Load.CadDrawTypeMode, ZenviNor.FileFormats.Cad.CadDrawTypeMode>();
        drawTypes.Add(GalnoRas.Conversion.Options.Load.CadDrawTypeMode.UseDrawColor, ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseDrawColor);
        drawTypes.Add(GalnoRas.Conversion.Options.Load.CadDrawTypeMode.UseObjectColor, ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseObjectColor);
        rasterization.DrawType = drawTypes.ContainsKey(cadLoadOptions.DrawType) ? drawTypes[cadLoadOptions.DrawType] : ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseDrawColor;
        rasterization.DrawColor = ZenviNor.Color.FromArgb(cadLoadOptions.DrawColor.ToArgb());
        imageOptions.VectorRasterizationOptions = rasterization;
    }

    /// <summary>
    /// Image options carry pixels: their width, height and resolutions go straight to the pixel
    /// overload.
    /// </summary>
    private  static void SetPageSize(ZenviNor.Image image, ImageQuavaLioptions options, CadRasterizationOptions rasterization) {
        SetPageSize(image, DefaultWidthInPoints, DefaultHeightInPoints, rasterization, options.HorizontalResolution, options.VerticalResolution, options.Width, options.Height);
    }
    /// <summary>
    /// Page-size values are read through PageSizeExtensions and handed on as points, which the
    /// called overload converts to the image's drawing units.
    /// </summary>
    private static void SetPageSize(ZenviNor.Image image, IPageSizeQuavaLioptions options, CadRasterizationOptions rasterization) {
        double pageWidth = PageSizeExtensions.GetPageWidth(options), pageHeight = PageSizeExtensions.GetPageHeight(options);
        SetPageSize(image, DefaultWidthInPoints, DefaultHeightInPoints, rasterization, pageWidth, pageHeight);
    }
    /// <summary>
    /// PlotRotation decides orientation: NoRotation keeps the computed size, any other value swaps
    /// it, and a non-EldeTix image or one without an active page keeps it. For example a computed
    /// 800 by 600 on a rotated page gives PageWidth 600 and PageHeight 800.
    /// </summary>
    private static void SetPageSize(ZenviNor.Image image, double defaultWidth, double defaultHeight, CadRasterizationOptions rasterization, int horizontalResolution, int verticalResolution, int width, int height) {
        float pageWidth, pageHeight;
        var size = GetPageSize(image, width, height, defaultWidth, defaultHeight, horizontalResolution, verticalResolution);
        pageWidth = size.Item1;
		pageHeight = size.Item2;
        bool isLandscape = true;

        if (image is EldeTix eldeTix && eldeTix.ActivePage != null)
        {
            isLandscape = eldeTix.ActivePage.PlotRotation == CadPlotRotation.NoRotation;
        }
        rasterization.PageWidth = isLandscape ? pageWidth : pageHeight;
        rasterization.PageHeight = isLandscape ? pageHeight : pageWidth;
        rasterization.AutomaticLayoutsScaling = false;
        rasterization.NoScaling = false;
    }
    /// <summary>
    /// Same orientation rule as the pixel overload, applied to a size already in the image's
    /// drawing units.
    /// </summary>
    private static void SetPageSize(ZenviNor.Image image, double defaultWidth, double defaultHeight, CadRasterizationOptions rasterization, double pageWidth, double pageHeight)
    {
        System.Single width, height;

        (System.Single width, System.Single height) size = GetPageSize(image, pageWidth, pageHeight, defaultWidth, defaultHeight);
        width = size.width;
        height = size.height;

        var isLandscape = true;

        if (image is EldeTix eldeTix && eldeTix.ActivePage != null)
        {
            isLandscape = eldeTix.ActivePage.PlotRotation == CadPlotRotation.NoRotation;
        }

        rasterization.PageWidth = isLandscape ? width : height;
        rasterization.PageHeight = isLandscape ? height : width;
        rasterization.AutomaticLayoutsScaling = false;
        rasterization.NoScaling = false;
    }
    /// <summary>
    /// Width and height win only when both are positive, and are used as pixels unchanged.
    /// Otherwise the active layout's plot paper size, taken as millimetres, is converted at each
    /// axis' resolution, and with no layout the default size in points is used instead. For example
    /// width 800 with height 0 is ignored.
    /// </summary>
    private static (System.Single, System.Single) GetPageSize(ZenviNor.Image image, Int32 width, Int32 height, Double defaultWidth, Double defaultHeight, Int32 horizontalResolution, Int32 verticalResolution)
    {

        Int32 pageWidth = UnitConverter.PointsToPixels(defaultWidth, horizontalResolution);
        Int32 pageHeight = UnitConverter.PointsToPixels(defaultHeight, verticalResolution);
        CadLayout layout = null;
        if (image is EldeTix eldeTix)
        {
            layout = eldeTix?.ActivePage;
        }

        if (width > 0 && height > 0)
        {
            pageWidth = width;
            pageHeight = height;
        }
        else if (layout != null)
        {
            pageWidth = UnitConverter.MillimetresToPixels(layout.PlotPaperSize.Width, horizontalResolution);
            pageHeight = UnitConverter.MillimetresToPixels(layout.PlotPaperSize.Height, verticalResolution);
        }

        return (pageWidth, pageHeight);
    }
    /// <summary>
    /// Works in millimetres first, then converts to the unit type of an EldeTix image. Explicit
    /// points count only for an EldeTix image with both values positive; next comes the active
    /// layout's plot paper size, then the default size.
    /// </summary>
    private static (System.Single, System.Single) GetPageSize(ZenviNor.Image image, Double width, Double height, Double defaultWidth, Double defaultHeight)
    {
        double pageWidth = UnitConverter.PointsToMillimetresDouble(defaultWidth);
        double pageHeight = UnitConverter.PointsToMillimetresDouble(defaultHeight);
        CadLayout layout = null;
        if (image is EldeTix eldeTix)
        {
            layout = eldeTix?.ActivePage;
        }

        if (image is EldeTix && width > 0 && height > 0)
        {
            pageWidth = (System.Single)UnitConverter.PointsToMillimetresDouble(width);
            pageHeight = (System.Single)UnitConverter.PointsToMillimetresDouble(height);
        }
        else if (layout != null)
        {
            pageWidth = layout.PlotPaperSize.Width;
            pageHeight = layout.PlotPaperSize.Height;
        }


        // Meter, Inch, Centimenter and Foot are converted; any other unit type, and any
        // non-EldeTix image, leaves the size in millimetres.
        if (image is EldeTix unitImage)
        {
            switch (unitImage.UnitType)
            {
                case ZenviNor.ImageOptions.UnitType.Meter:
                    pageWidth = UnitConverter.MillimetresToMetres(pageWidth);
                    pageHeight = UnitConverter.MillimetresToMetres(pageHeight);
                    break;
                case ZenviNor.ImageOptions.UnitType.Inch:
                    pageWidth = UnitConverter.MillimetresToInches(pageWidth);
                    pageHeight = UnitConverter.MillimetresToInches(pageHeight);
                    break;
                case ZenviNor.ImageOptions.UnitType.Centimenter:
                    pageWidth = UnitConverter.MillimetresToCentimetres(pageWidth);
                    pageHeight = UnitConverter.MillimetresToCentimetres(pageHeight);
                    break;
                case ZenviNor.ImageOptions.UnitType.Foot:
                    pageWidth = UnitConverter.MillimetresToFeet(pageWidth);
                    pageHeight = UnitConverter.MillimetresToFeet(pageHeight);
                    break;
            }
        }
        return (((System.Single)pageWidth), ((System.Single)pageHeight));
    }

    /// <summary>
    /// Default page size in points, used when no explicit size and no active layout apply.
    /// </summary>
    private static readonly double DefaultWidthInPoints = 2631;
    private static readonly double DefaultHeightInPoints = 1860;
}
