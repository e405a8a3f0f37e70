internal sealed partial class ImageFillBuilder {
    private readonly IBorderSetter borderSetter;
    private readonly System.IServiceProvider services;

    public ImageFillBuilder(IBorderSetter borderSetter, System.IServiceProvider services) {
        this.borderSetter = borderSetter;
        this.services = services;
    }

    /// <summary>
    /// Returns null when cpni rejects the stream's item collection; otherwise the loader is set as
    /// the stream's sink before CreateFill runs.
    /// </summary>
    internal StyleOverride BuildFill(TrimmingStream stream, DocumentLoader loader) {
        if (!this.cpni(stream.etwy())) {
            return null;
        }

        stream.SetSink(loader);
        return this.CreateFill(stream, loader);
    }

    private StyleOverride CreateFill(TrimmingStream stream, DocumentLoader loader) {
        NamedItemCollection items = stream.etwy();
        // A fill is built only when this entry's bciy value is exactly 1; any other value gives
        // null.
        if (items.bciy(StringTable2.Lookup(-2077086512)) != 1) {
            return null;
        }

        if (!items.TryGetItem<CollectionProvider>(StringTable2.Lookup(-2077086480), out var pattern)) {
            return null;
        }

        // The default matrix stays in use unless a matrix entry with more than four values is
        // present.
        TransformMatrix matrix = new TransformMatrix();
        if (items.TryGetItem<CollectionProvider>(StringTable2.Lookup(-2077084213), out var matrixProvider)) {
            float[] values = matrixProvider.ditv(loader);
            if (values != null && values.Length > 4) {
                // Only the first four values are used; the last two constructor arguments are
                // zero, and any fifth or later value is ignored.
                matrix = new TransformMatrix(values[0], values[1], values[2], values[3], 0f, 0f);
            }
        }

        RenderTarget2 target = new RenderTarget2(pattern, null);
        PageLayout2 layout = this.cpni(stream, loader, target);
        // The pattern target's euyz bounds are mapped through the matrix to get the area that is
        // rendered for the color.
        System.Drawing.RectangleF rect = matrix.elfp(target.euyz());
        System.Drawing.Color color = this.RenderColor(layout, rect);
        StyleOverride result = new StyleOverride();
        result.SetLeftSetting((SettingValue)items.bciy(StringTable2.Lookup(-2077086483)));
        result.SetRightSetting((SettingValueAlt)items.bciy(StringTable2.Lookup(-2077085923)));
        result.SetTint(color);
        return result;
    }

    /// <summary>
    /// Every shape is passed to the border setter first, then the layout is rendered at 96 into a
    /// memory stream, read back as a bitmap and reduced to one color by ColorUtils.eckv; the stream
    /// and the bitmap are both disposed on return.
    /// </summary>
    private System.Drawing.Color RenderColor(PageLayout2 layout, System.Drawing.RectangleF bounds) {
        foreach (Shape2 value in layout.GetShapes()) {
            this.borderSetter.anfn(value);
        }

        using System.IO.MemoryStream stream = new ImageWriter2().eyjv(layout, bounds, 96);
        using Bitmap2 bitmap = new Bitmap2(stream);
        return ColorUtils.eckv(bitmap);
    }
}
