/// <summary>
/// Exports rasters using WebPOptions. PrepareExport keeps the options, and also keeps the region
/// when the export bounds are not empty. ExportRaster hands the work to a shared script engine,
/// passing this exporter and all of its own arguments. WriteHeader sizes the writer's image to the
/// stored bounds, writes the header, restores the stream position and finishes. Region export
/// throws, and CanSaveWithOptions and IsMultiPageSupported both report false.
/// </summary>
internal sealed class WebPImageExporter : RasterizingExporter {
    private WebpWriter writer;

    private SelneNo.ImageOptions.WebPOptions options;

    private SelneNo.Rectangle bounds;

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetFormatName() {
        return StringTable.GetString(1522905846);
    }

    protected override bool CanSaveWithOptions(SelneNo.Image a, SelneNo.ImageOptionsBase b) {
        return false;
    }

    protected override bool IsMultiPageSupported() {
        return false;
    }

    protected override void ExportRegion(SelneNo.Image a, System.IO.Stream b, SelneNo.ImageOptionsBase c, SelneNo.Rectangle g) {
        throw new System.NotSupportedException();
    }

    protected override void PrepareExport(SelneNo.Image a, System.IO.Stream b, SelneNo.ImageOptionsBase c, RenderHost.ExportContext g, SelneNo.Rectangle l, bool n) {
        options = (SelneNo.ImageOptions.WebPOptions)c;
        if (!GetExportBounds().IsEmpty) {
            bounds = l;
        }
    }

    /// <summary>
    /// writer must already be set when this runs. The header is written and then the stream is
    /// moved back to its earlier position before Finish.
    /// </summary>
    protected override void WriteHeader(bool a, RenderHost.ExportContext b) {
        if (writer == null) {
            throw new System.ArgumentException(StringTable.GetString(1522905851));
        }
        var fileInfo = writer.GetImage();
        fileInfo.SetImageWidth(bounds.Width);
        fileInfo.SetImageHeight(bounds.Height);
        var position = writer.GetStream().Position;
        writer.WriteHeader();
        writer.GetStream().Position = position;
        writer.Finish();
    }

    protected override void ExportRaster(RenderHost.ExportContext a, SelneNo.RasterImage b, System.IO.Stream c, SelneNo.ImageOptionsBase g, SelneNo.Rectangle l) {
        var engine = ScriptResourceLoader.GetSharedEngine();

        var @object = new object[0x6];
        @object[0] = this;
        @object[1] = a;
        @object[2] = b;
        @object[3] = c;
        @object[4] = g;
        @object[5] = l;

        // The six arguments go to the engine in a fixed order: this, context, raster, stream,
        // options and rectangle.
        engine.nzs(ScriptResourceLoader.GetResourceStream(), ".`0'?`5Tae", @object);
    }

    /// <summary>
    /// Animation is flagged when the page group is greater than 1, and then the options write their
    /// own settings into the info.
    /// </summary>
    private WebpFileInfo CreateFileInfo(SelneNo.Rectangle a, RenderHost.ExportContext b) {
        var fileInfo = new WebpFileInfo();
        fileInfo.SetHasAnimation(b.GetPageGroup() > 1);
        fileInfo.SetImageWidth(a.Width);
        fileInfo.SetImageHeight(a.Height);
        var result = fileInfo;
        options.WriteTo(result);
        return result;
    }
}
