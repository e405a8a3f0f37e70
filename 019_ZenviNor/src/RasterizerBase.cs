/*
 * Rasterizes a vector image page by page into a stream, leaving the output of each page to
 * TryRasterizePage in subclasses. Export checks the options type and gets an IRasterizer from
 * ImageHandlerRegistry2. It writes each page's size into the shared VectorRasterizationOptions
 * before initializing that page, applies the watermark on the first page and restores rasterizer
 * state afterwards. CalculateSize converts a requested page size between units and caps it.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;

internal abstract class RasterizerBase<TParams> : IImageExporter
    where TParams : ImageOptionsBase
{
    #region API
    protected abstract bool TryRasterizePage(Image image, ImageOptionsBase imageOptions, Stream stream, ToleranceValue page);
    #endregion
    #region IImageExporter
    public abstract UnitType GetUnitType(ImageOptionsBase imageOptionsBase);
    #endregion

    public virtual Type GetImageType()
    {
        return null;
    }

    public virtual void Export(Image image, Stream stream, ImageOptionsBase imageOptionsBase)
    {
        // Delegates with Rectangle.Empty as the bounds.
        Export(image, stream, imageOptionsBase, Rectangle.Empty);
    }

    public virtual void Export(Image image, Stream stream, ImageOptionsBase imageOptions, Rectangle bounds)
    {
        // Properties are first marked with no error. Any exception inside the try is captured and
        // passed to the same call instead of escaping. An options type mismatch from
        // EnsureOptionsType is thrown before the try and reaches the caller.
        image.SetUnAppliedProperties(imageOptions, null);
        this.EnsureOptionsType(imageOptions);
        try
        {
            var rasterizationOptions = imageOptions.VectorRasterizationOptions;
            var rasterizer = this.ReadFileProperties(image, imageOptions);
            // A null page list throws inside the try, so it ends up recorded on the image rather
            // than thrown to the caller.
            var pages = rasterizer.RasterizeEntities(imageOptions, this);
            if (pages == null)
                throw new InvalidOperationException("Cannot retrieve page information from source dgn document.");

            ToleranceValue renderingContext = null;
            bool rendered = false;

            try
            {
            for (int i = 0; i < pages.Count; i++)
            {
                // The page's resolution value is what Initialize receives as the page index.
                int pageIndex = pages[i].GetResolution();
                SizeF originSize = new SizeF(pages[i].GetPageWidth(), pages[i].GetPageHeight(), pages[i].GetPageDepth());
                // The page size is written into the shared options before Initialize, which
                // receives those options, so each page is set up with its own width, height and
                // depth.
                imageOptions.VectorRasterizationOptions.PageWidth = originSize.Width;
                imageOptions.VectorRasterizationOptions.PageHeight = originSize.Height;
                imageOptions.VectorRasterizationOptions.PageDepth = originSize.Depth;

                rasterizer.Initialize(imageOptions, pageIndex);
                renderingContext = rasterizer.GetOptions();
                if (renderingContext != null)
                {
                    rendered = true;
                    // The watermark is applied once, on the first page, and only while embedding
                    // is still PENDING; the status then becomes SUCCESS or FAILURE from the flag
                    // on the settings.
                    if (i == 0 && image.WatermarkGuardService.EmbeddingStatus() == WatermarkGuard.WatermarkingStatus.PENDING)
                    {
                        var watermarkSettings = new DataSource(image.WatermarkGuardService.TextToEmbed, image.WatermarkGuardService.ImageToEmbed, null, null);
                        DrawingExportContext.ApplyWatermarkGuard(renderingContext, watermarkSettings, imageOptions);
                        var watermarkable = image.WatermarkGuardService as IWatermarkable;
                        if (watermarkable != null)
                        {
                            if (watermarkSettings.GetFlag())
                                watermarkable.SetStatus(WatermarkGuard.WatermarkingStatus.SUCCESS);
                            else
                                watermarkable.SetStatus(WatermarkGuard.WatermarkingStatus.FAILURE);
                        }

                        // For targets other than SVG, a VisitableNode2 at the start of the
                        // rendering context gets a fresh Transform2.
                        if (imageOptions.TargetFormat != FileFormat.Svg && renderingContext[0] is VisitableNode2 attachmentContent)
                        {
                            attachmentContent.SetCurrent(new Transform2());
                        }
                    }

                    // A false result from the subclass skips the remaining pages.
                    if (!TryRasterizePage(image, imageOptions, stream, renderingContext))
                        break;
                }
            }
            }
            finally
            {
                // Runs even when a page throws, so the rasterizer state is restored before the
                // exception is captured below.
                rasterizer.RestoreState((CadRasterizationOptions)rasterizationOptions);
            }
            // When no page produced a rendering context, including when there are no pages, one
            // page is still written from the width and height the options hold at this point.
            if (!rendered)
            {
                renderingContext = new ToleranceValue(rasterizationOptions.PageWidth, rasterizationOptions.PageHeight);
                this.TryRasterizePage(image, imageOptions, stream, renderingContext);
            }
        }
        catch (Exception e)
        {
            image.SetUnAppliedProperties(imageOptions, System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e));
        }
    }

    protected void EnsureOptionsType(ImageOptionsBase imageOptionsBase)
    {
        // Options of TParams or any subclass pass; null or any other options type throws.
        if (imageOptionsBase == null || !typeof(TParams).IsAssignableFrom(imageOptionsBase.GetType()))
            throw new InvalidOperationException("expected input parameter type is " + typeof(TParams).FullName);
    }

    private IRasterizer ReadFileProperties(Image image, ImageOptionsBase imageOptions)
    {
        var rasterizationOptions = (CadRasterizationOptions)imageOptions.VectorRasterizationOptions;
        var rasterizer = ImageHandlerRegistry2.Dispatch(image, FillMode.Alternate, rasterizationOptions.PdfProductLocation);
        // Background use is always on for 3D images and otherwise follows whether the export is
        // multi-page.
        rasterizer.SetUseBackground(image.Is3D ? true : imageOptions.IsMultiPageExport());
        return rasterizer;
    }

    public virtual SizeF CalculateSize(PageSizingOptions settings, Image source, CadRasterizationOptions rasterizationOptions, ImageOptionsBase imageOptions, int pageIndex, IRasterizer rasterizer, SizeF defPageSize)
    {
        // An explicit setting wins over defPageSize, axis by axis.
        float x = (float)(settings.Width ?? defPageSize.Width);
        float y = (float)(settings.Height ?? defPageSize.Height);
        float z = (float)(settings.Depth ?? defPageSize.Depth);
        var sourceUnitType = source.UnitType;
        SizeF sizeF = new SizeF(x, y, z);
        // RenderToGraphicsBound treats the source as Unitless. That selects the source
        // points-per-unit divisor when no override unit is set, and then the 96-to-72 adjustment
        // as well.
        if (imageOptions.RenderToGraphicsBound)
        {
            sourceUnitType = UnitType.Unitless;
        }

        UnitType overrideSourceUnit = settings.OverrideSourceUnitType ?? UnitType.Unitless;
        double overrideSourceUnitFactor = UnitConverter4.GetConversionFactor(sourceUnitType, overrideSourceUnit);
        double overrideSourceUnitFactor1 = overrideSourceUnit == UnitType.Unitless ? UnitConverter4.GetPointsPerUnit(sourceUnitType) : UnitConverter4.GetPointsPerUnit(overrideSourceUnit);
        double height = sizeF.Height * overrideSourceUnitFactor / overrideSourceUnitFactor1;
        double width = sizeF.Width * overrideSourceUnitFactor / overrideSourceUnitFactor1;
        double depth = sizeF.Depth * overrideSourceUnitFactor / overrideSourceUnitFactor1;

        if (overrideSourceUnit == UnitType.Unitless && sourceUnitType == UnitType.Unitless)
        {
            height /= 1.333333; //conversion from 96 dpi to 72 dpi
            width /= 1.333333;
            depth /= 1.333333;
        }

        //If the size is too large, we should make it smaller.
        if ((height >= 14390) || (width >= 14390) || (depth >= 14390))
        {
            // All three axes are scaled by one factor so proportions hold. For example, width
            // 20000, height 10000 and depth 0 give scale 14390 / 20000 = 0.7195, so width 14390,
            // height 7195 and depth 0.
            double maxSize = Math.Max(width, height);
            maxSize = Math.Max(maxSize, depth);

            var scale = 14390 / maxSize;
            height *= scale;
            width *= scale;
            depth *= scale;
        }

        sizeF.Height = (float)height;
        sizeF.Width = (float)width;
        sizeF.Depth = (float)depth;
        return sizeF;
    }
}
