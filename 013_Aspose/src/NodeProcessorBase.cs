/// <summary>
/// Prepares an image for ProcessImage and keeps the processor's item stack in step. Every image
/// handled is pushed under the key's name before work on it and popped in a finally block, so the
/// stack stays balanced when something throws. Palette images become a raster through CreateReader,
/// a hook that subclasses may override. When the options are dirty and the image implements
/// IVersionInfo, it is converted with ToRasterImage; any other image is used directly. A raster
/// created here is disposed afterwards, while the caller's own image is left alone.
/// </summary>
internal abstract class NodeProcessorBase : NodeProcessor
{
    protected NodeProcessorBase()
    {
    }

    protected override void ProcessNode(
        NodeProcessor.ItemKey key, RasterImage2 image, System.IO.Stream stream, ImageBase options, BlockRegion region, BlockRegion sourceRegion
    )
    {
        RasterImageBase raster;
        if (image is PaletteImage)
        {
            // A header is built only when none is set or it is exactly the base ImageHeader type;
            // the first frame header found is used, and the existing header's values are copied
            // over it.
            if ((options.Header == null) || (options.Header.GetType() == typeof(ImageHeader)))
            {
                options = options.BuildComponents();
                System.Object[] args = new System.Object[] { ColorMap2.Empty(), image.Bounds(), image.ReadInt() };
                ImageHeader header = this.GetDefaultImage().GetSourceFrame(args)?.Header
                        ?? image.GetSourceFrame(args)?.Header ?? new ImageHeader();

                options.Header?.CopyTo(header);
                options.Header = header;
            }

            PaletteImage palette = (PaletteImage)image;
            this.BeginItem(key, palette);
            try
            {
                raster = this.CreateReader(options, sourceRegion, palette);
            }
            finally
            {
                this.EndItem(key, palette);
            }
        }
        else if (options.IsDirty && (image is IVersionInfo))
        {
            raster = ((IVersionInfo)image).ToRasterImage();
        }
        else
        {
            raster = (RasterImageBase)image;
        }

        try
        {
            this.BeginItem(key, raster);
            try
            {
                // The full-region value is replaced with the raster's own bounds.
                if (region == this.GetFullRegion())
                {
                    region = raster.Bounds();
                }

                this.ProcessImage(key, raster, stream, options, region);
            }
            finally
            {
                this.EndItem(key, raster);
            }
        }
        finally
        {
            if (raster != image)
            {
                raster.Dispose();
            }
        }
    }

    protected virtual RasterImageBase CreateReader(ImageBase options, BlockRegion region, PaletteImage image)
    {
        return PlaceholderFactory.CreatePlaceholder(image, options, region);
    }

    private void BeginItem(NodeProcessor.ItemKey key, RasterImage2 image)
    {
        this.GetItemStack().Push(key.GetName(), image);
    }

    private void EndItem(NodeProcessor.ItemKey key, RasterImage2 image)
    {
        this.GetItemStack().Pop();
    }
}
