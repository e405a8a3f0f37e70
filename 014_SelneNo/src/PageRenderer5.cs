/// <summary>
/// Wraps page rendering and rasterization in debug logging. RenderPage renders a page source into a
/// page tree of the given size through a PageRenderer3 that is disposed afterwards. It dumps the
/// serialized tree to the log only when Log2.buab returns true for the debug level. Rasterize draws
/// a rendered page onto a raster image with the given options.
/// </summary>
internal static class PageRenderer5
{
    public static Aspose.Rendering.GarmenixPage RenderPage(PageSource source, int width, int height)
    {
        Log2.btzy(StringTable.GetString(1522537767), LogLevel.Debug);
        using (PageRenderer3 renderer = new PageRenderer3())
        {
            Log2.btzz(StringTable.GetString(1522537743), LogLevel.Debug);
            Log2.btzz(StringTable.GetString(1522537942), LogLevel.Debug);
            Aspose.Rendering.GarmenixPage page = renderer.RenderDocument(source, new System.Drawing.Size(width, height));
            Log2.btzz(StringTable.GetString(1522537918), LogLevel.Debug);
            Log2.btzz(StringTable.GetString(1522537743), LogLevel.Debug);
            Log2.btzz(string.Empty, LogLevel.Debug);
            // Only the serialized dump is conditional. The other log calls run on every call.
            if (Log2.buab(LogLevel.Debug))
            {
                Log2.btzz(StringTable.GetString(1522537860), LogLevel.Debug);
                GarmenixNodeSerializer serializer = new GarmenixNodeSerializer();
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    serializer.Save(stream, page);
                    // The serializer leaves the stream at its end, so the position is reset before
                    // the text is read back.
                    stream.Position = 0L;
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                    {
                        Log2.btzz(reader.ReadToEnd(), LogLevel.Debug);
                    }
                }

                Log2.btzz(StringTable.GetString(1522537743), LogLevel.Debug);
            }

            // The page is returned after the dump, so callers get the same object that was logged.
            return page;
        }
    }

    public static void Rasterize(Aspose.Rendering.GarmenixPage page, SelneNo.RasterImage image, SelneNo.ImageOptions.VectorRasterizationOptions options)
    {
        Log2.btzy(StringTable.GetString(1522537596), LogLevel.Debug);
        Log2.btzz(StringTable.GetString(1522537743), LogLevel.Debug);
        Log2.btzz(StringTable.GetString(1522537546), LogLevel.Debug);
        PageRasterizer.RasterizePage(page, image, options);
        Log2.btzz(StringTable.GetString(1522537918), LogLevel.Debug);
        Log2.btzz(StringTable.GetString(1522537743), LogLevel.Debug);
        Log2.btzz(string.Empty, LogLevel.Debug);
        Log2.btzy(StringTable.GetString(1522537503), LogLevel.Debug);
    }
}
