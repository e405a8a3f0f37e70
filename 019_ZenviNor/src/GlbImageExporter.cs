internal sealed partial class GlbImageExporter : IImageExporter
{
    /// <summary>
    /// The stream is written entirely by the image's GlbData, and the options argument is not read.
    /// </summary>
    private void SaveGlb(ZenviNor.FileFormats.GLB.GltfImageBase image, System.IO.Stream stream, ZenviNor.ImageOptions.GlbOptions options)
    {
        ZenviNor.FileFormats.GLB.GlbData data = image.Data;
        // The second argument is passed as null.
        data.SaveGlbImage(stream, null);
    }

    public void Export(ZenviNor.Image image, System.IO.Stream stream, ZenviNor.ImageOptions.ImageOptionsBase options)
    {
        // Both casts throw if the image is not a GltfImageBase or the options object is of another
        // type.
        SaveGlb((ZenviNor.FileFormats.GLB.GltfImageBase)(object)image, stream, (ZenviNor.ImageOptions.GlbOptions)(object)options);
    }

    public void Export(ZenviNor.Image image, System.IO.Stream stream, ZenviNor.ImageOptions.ImageOptionsBase options, ZenviNor.Rectangle bounds)
    {
        // The bounds rectangle does not reach SaveGlb, so this overload writes the same output as
        // the one above.
        SaveGlb((ZenviNor.FileFormats.GLB.GltfImageBase)(object)image, stream, (ZenviNor.ImageOptions.GlbOptions)(object)options);
    }

    public ZenviNor.SizeF CalculateSize(ZenviNor.ImageOptions.PageSizingOptions pageSizing, ZenviNor.Image image, ZenviNor.ImageOptions.CadRasterizationOptions rasterizationOptions, ZenviNor.ImageOptions.ImageOptionsBase options, int pageIndex, IRasterizer rasterizer, ZenviNor.SizeF defaultSize)
    {
        // The size comes straight from the rasterization options' page width and height, and the
        // other arguments are not consulted.
        return new ZenviNor.SizeF(rasterizationOptions.PageWidth, rasterizationOptions.PageHeight);
    }

    public ZenviNor.ImageOptions.UnitType GetUnitType(ZenviNor.ImageOptions.ImageOptionsBase options)
    {
        // Always meters, whatever options are passed.
        return ZenviNor.ImageOptions.UnitType.Meter;
    }
}
