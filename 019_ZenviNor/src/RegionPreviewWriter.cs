/// <summary>
/// Renders a region to bytes in the pixel format a subclass supplies, using an exporter found for
/// the renderer and that format. It then writes a length header followed by those bytes, building
/// the whole buffer before anything is written.
/// </summary>
internal abstract class RegionPreviewWriter : RasterWriterBase {
    protected abstract ImageBase GetPixelFormat();
    public override void __nbf22d352ad9ca62eb44abbf9(ZenviNor.Rectangle region) {
        byte[] buf = RenderRegion(region);
        WriteHeader(buf.Length);
        GetStream().Write(buf, 0, buf.Length);
    }
    private byte[] RenderRegion(ZenviNor.Rectangle region) {
        ImageBase image = GetPixelFormat();
        IExporter exporter = CreateExporter(image);
        return RasterExporter.RenderToBytes(GetRenderer(), exporter, image, region);
    }
    private IExporter CreateExporter(ImageBase image) {
        return CodecRegistry2.Find(GetRenderer(), image).__n870602734c9ce71f0fb41da9();
    }
}
