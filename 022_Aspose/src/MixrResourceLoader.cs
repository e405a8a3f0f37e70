/// <summary>
/// Recognizes and loads one kind of layer resource from a stream container. CanLoad reads the next
/// eight bytes as two 32-bit integers and accepts only one fixed signature and key pair. Load
/// expects that header at the start of the container, reads the 4-byte length at offset 8, then
/// reads that many bytes into a new MixrResource.
/// </summary>
internal sealed class MixrResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader {
    public MixrResourceLoader() {
    }
    public bool CanLoad(Aspose.PSD.StreamContainer container, int psdVersion) {
        bool canLoad = false;
        byte[] header = new byte[8];
        // A read of fewer than 8 bytes leaves canLoad false instead of throwing.
        if (container.Read(header) == 8) {
            int signature = ByteReader.ReadInt32((System.Collections.Generic.IList<byte>)header, 0);
            int key = ByteReader.ReadInt32((System.Collections.Generic.IList<byte>)header, 4);
            canLoad = signature == 943868237 && 1835628658 == key;
        }
        return canLoad;
    }
    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer container, int psdVersion) {
        int offset = 8;
        container.Seek(offset, Aspose.PSD.SeekOrigin.Begin);
        int length = ByteReader.ReadInt32((System.Collections.Generic.IList<byte>)TextEncodingHolder2.ReadBytes(container, 4L), 0);
        // Moves to 12, which is offset 8 plus the 4-byte length field, so the payload read starts
        // right after the length whatever position the length read left.
        container.Seek(offset + 4, Aspose.PSD.SeekOrigin.Begin);
        return new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MixrResource(TextEncodingHolder2.ReadBytes(container, (long)length));
    }
}
