/// <summary>
/// Builds a EldeTix from a stream by running the DWG loader and then copying its tables onto the
/// image.
/// </summary>
internal sealed class CadLoader : IImageLoader2 {
    /// <summary>
    /// Detects and loads DWG drawings into an EldeTix image. CanLoad probes the format with a
    /// throwaway DwgImageLoader and rewinds the stream before and after the probe. Load keeps its
    /// DwgImageLoader in this field, parses the stream once, and then takes every table, header,
    /// app info, VBA project and thumbnail from that loader's object map and document info. After
    /// the tables are assigned, it runs the image's own follow-up calls and sets encoding, version
    /// and section values.
    /// </summary>
    private DwgImageLoader loader;
    static CadLoader() {
        HandlerRegistry2.RegisterEntry(9, 432, 123, 358071806);
    }
    public bool CanLoad(ZenviNor.StreamContainer stream, ZenviNor.LoadOptions loadOptions) {
        DwgImageLoader checker = new DwgImageLoader();
        // Rewinds first so CheckFormat sees the stream from its first byte, even if the caller has
        // already read from it.
        stream.SeekBegin();
        bool result = checker.CheckFormat(stream.Stream);
        // Rewinds again so the probe, whatever its result, does not leave the position mid-stream
        // for the next CanLoad or Load.
        stream.SeekBegin();
        return result;
    }
    public ZenviNor.Image Load(ZenviNor.StreamContainer stream, ZenviNor.LoadOptions loadOptions) {
        HandlerRegistry2.DisposeStream<ZenviNor.FileFormats.Cad.EldeTix>(stream, 9);
        ZenviNor.FileFormats.Cad.EldeTix image = new ZenviNor.FileFormats.Cad.EldeTix();
        loader = new DwgImageLoader();
        // Encodings are copied only when at least one of them is nonzero, so a zero pair leaves
        // the image's own values in place; a null loadOptions skips this step but is still passed
        // to loader.Load.
        if (loadOptions != null) {
            if (loadOptions.SpecifiedEncoding != 0 || loadOptions.SpecifiedMifEncoding != 0) {
                image.SpecifiedEncoding = loadOptions.SpecifiedEncoding;
                image.SpecifiedMifEncoding = loadOptions.SpecifiedMifEncoding;
            }
        }
        // The image is filled from what this parse leaves in the loader, so this call has to come
        // before the object map and document info reads below.
        loader.Load(stream.Stream, loadOptions);
        loader.LoadClassEntities(image);
        // Only file-backed containers carry a path; for any other stream this field is left unset.
        if (stream is ZenviNor.FileStreamContainer) {
            image.fnkv = ((ZenviNor.FileStreamContainer)stream).FilePath;
        }
        image.Entities = loader.GetObjectMap().GetEntities().ToArray();
        image.LineTypes = loader.GetObjectMap().GetLineTypes();
        image.Header = loader.GetObjectMap().GetHeader();
        image.Styles = loader.GetObjectMap().GetStyles();
        image.AppIdTables = loader.GetObjectMap().GetAppIds();
        image.UCSs = loader.GetObjectMap().GetUcsList();
        image.Views = loader.GetObjectMap().GetViews();
        image.DimensionStyles = loader.GetObjectMap().GetDimensions();
        image.Layers = loader.GetObjectMap().GetLayers();
        image.BlockEntities = loader.GetObjectMap().GetBlocks();
        image.BlocksTables = loader.GetObjectMap().GetBlockRecords();
        image.Objects = loader.GetObjectMap().GetObjectTable().ToArray();
        image.ViewPorts = loader.GetObjectMap().GetVports();
        image.fnlr(HeaderFlag.acad2000Dwg);
        image.fnmg();
        image.fnmh();
        image.fnmc();
        image.fnmb();
        image.fnmi();
        // AppInfo is set on the Header assigned above, so this line must stay after that
        // assignment or the value would land on whatever Header held before.
        image.Header.AppInfo = loader.GetObjectMap().GetAppInfo();
        image.fnlv(loader.GetObjectMap().GetVbaProject());
        image.ThumbnailImage = loader.GetObjectMap().GetThumbnail();
        image.fnlx(loader.GetDocumentInfo().GetStyle());
        image.FileEncoding = image.fnlw().ddsi();
        image.ApplicationVersion = loader.GetDocumentInfo().GetLevel();
        image.MaintenanceVersion = loader.GetDocumentInfo().GetWidth();
        image.fnlo(loader.GetObjectMap().GetSectionsByNumber());
        return image;
    }
}
