/*
 * Exports a page as SVG text and works out its size in pixels. TryRasterizePage copies the SVG
 * options into viewport settings, picks a quality, has the markup exporter build the text and
 * writes it to the output as UTF-8 only when no callback is set. With a callback, a resource
 * collector goes into the settings and nothing is written. CalculateSize uses either the explicit
 * page size or the rasterizer's page extents, converted to pixels at 96 per inch.
 */
using System.IO;
using System.Text;
using System.Threading;

internal sealed class SvgExporter : RasterizerBase<ZenviNor.ImageOptions.SvgOptions>
{
    protected override bool TryRasterizePage(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options, Stream output, ToleranceValue tolerance)
    {
        ZenviNor.ImageOptions.SvgOptions svgOptions = options as ZenviNor.ImageOptions.SvgOptions;
        // This is null when the vector options are of another type, and the quality below then
        // falls back to High.
        ZenviNor.ImageOptions.CadRasterizationOptions rasterizationOptions = svgOptions.VectorRasterizationOptions as ZenviNor.ImageOptions.CadRasterizationOptions;
        IStringCodec codec = null;
        if (svgOptions.Callback != null)
        {
            codec = SvgResourceFactory.CreateSvgResourceCollector(svgOptions.Callback);
        }
        ViewportSettings2 settings = new ViewportSettings2(false, false, codec);
        settings.Threshold = svgOptions.MinimumLinewidth;
        settings.Snap = svgOptions.RescaleSubpixelLinewidths;
        settings.Palette = LengthUnit.Pixel;
        settings.Camera = PaintMode.Stroke;
        settings.Smooth = svgOptions.UseAbsoluteRescaling;
        settings.Scale = svgOptions.MinimumAbsoluteNonscaledLinewidth;
        settings.Tolerance = svgOptions.MinimumRelativeLinewidthRatio;
        settings.Animate = svgOptions.OmitDeclaration;
        // The grouping mode is mapped to the renderer by its numeric value, so the values of the
        // two enums must line up.
        settings.Renderer = (FormatTarget)(int)svgOptions.GroupingMode;
        settings.ShowAxes = svgOptions.ExportLayers;
        settings.ShowGrid = svgOptions.ExportEntityIDs;
        CancellationToken cancellationToken = options.CancellationToken;
        ZenviNor.ImageOptions.RasterizationQualityValue quality = ((rasterizationOptions == null) ? ZenviNor.ImageOptions.RasterizationQualityValue.High : rasterizationOptions.Quality.ObjectsPrecision);
        string text = MarkupExporter.Export(ref tolerance, settings, svgOptions.TextAsShapes, quality, cancellationToken);
        if (svgOptions.Callback == null)
        {
            new MemoryStream(Encoding.UTF8.GetBytes(text))
            {
                Position = 0L
            }.WriteTo(output);
        }
        // Returns false on every path, whether or not text was written.
        return false;
    }

    public override ZenviNor.SizeF CalculateSize(ZenviNor.ImageOptions.PageSizingOptions pageSizing, ZenviNor.Image image, ZenviNor.ImageOptions.CadRasterizationOptions rasterizationOptions, ZenviNor.ImageOptions.ImageOptionsBase options, int pageIndex, IRasterizer rasterizer, ZenviNor.SizeF size)
    {
        double height = 0.0;
        double width = 0.0;
        ZenviNor.SizeF sizeF = new ZenviNor.SizeF((float)pageSizing.Width.GetValueOrDefault(), (float)pageSizing.Height.GetValueOrDefault());
        ZenviNor.ImageOptions.UnitType unitType = image.UnitType;
        if (unitType == ZenviNor.ImageOptions.UnitType.Unitless)
        {
            // A unitless image falls back to its declared default unit, so unitType stays Unitless
            // only if that default is Unitless too.
            unitType = image.UnitlessDefaultUnitType;
        }
        ZenviNor.ImageOptions.UnitType imageOptionsUnitType = pageSizing.OverrideSourceUnitType ?? ZenviNor.ImageOptions.UnitType.Unitless;
        double heightPixels = height;
        double widthPixels = width;
        // A null Width or Height counts as nonzero in this test, because a lifted comparison of
        // null != 0.0 is true.
        if ((pageSizing.Height != 0.0 && pageSizing.Width != 0.0) || rasterizationOptions.LayoutPageSizes.Count != 0)
        {
            rasterizationOptions.PageSize = sizeF;
        }
        if (pageSizing.Width.GetValueOrDefault() > 0.0 && pageSizing.Height.GetValueOrDefault() > 0.0)
        {
            height = pageSizing.Height ?? 1.0;
            width = pageSizing.Width ?? 1.0;
            if (imageOptionsUnitType != ZenviNor.ImageOptions.UnitType.Unitless)
            {
                // The factor converts the override unit to inches, then 96 pixels per inch apply,
                // so 2 inches becomes 192 px. With no override unit the numbers are taken as
                // pixels.
                double factor = UnitConverter4.GetConversionFactor(imageOptionsUnitType, ZenviNor.ImageOptions.UnitType.Inch);
                heightPixels = height * factor * 96.0;
                widthPixels = width * factor * 96.0;
            }
            else
            {
                heightPixels = height;
                widthPixels = width;
            }
        }
        else
        {
            // Without two positive dimensions, the size comes from the rasterizer's extents, with
            // X as the width and Y as the height.
            Vector3D2 extents = rasterizer.GetPageSize(pageIndex, options);
            height = extents.GetY();
            width = extents.GetX();
            if (unitType != ZenviNor.ImageOptions.UnitType.Unitless || imageOptionsUnitType != ZenviNor.ImageOptions.UnitType.Unitless)
            {
                // When set, the override unit replaces the image unit before the conversion to
                // inches and then to pixels.
                if (imageOptionsUnitType != ZenviNor.ImageOptions.UnitType.Unitless)
                {
                    unitType = imageOptionsUnitType;
                }
                double factor = UnitConverter4.GetConversionFactor(unitType, ZenviNor.ImageOptions.UnitType.Inch);
                heightPixels = height * factor * 96.0;
                widthPixels = width * factor * 96.0;
            }
        }
        sizeF.Height = (float)heightPixels;
        sizeF.Width = (float)widthPixels;
        return sizeF;
    }

    public override ZenviNor.ImageOptions.UnitType GetUnitType(ZenviNor.ImageOptions.ImageOptionsBase options)
    {
        // Matches CalculateSize, which returns its results in pixels.
        return ZenviNor.ImageOptions.UnitType.Pixel;
    }
}
