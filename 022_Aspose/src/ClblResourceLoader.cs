/*
 * Recognizes and loads one layer resource type from a stream. CanLoad reads an 8-byte header and
 * accepts it only when its two big-endian 32-bit values equal fixed constants. Load then seeks to
 * absolute offset 8, reads a 4-byte big-endian size and discards its value, and wraps the next 4
 * bytes in a ClblResource.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using System.Collections.Generic;

internal sealed class ClblResourceLoader : ILayerResourceLoader {
    public ClblResourceLoader() {
    }
    public bool CanLoad(StreamContainer stream, int length) {
        bool canLoad = false;
        byte[] header = new byte[8];
        // A read returning fewer than 8 bytes leaves canLoad false without comparing anything.
        if (stream.Read(header) == 8) {
            int signature = BigEndianConverter.ReadInt32((IList<byte>)header, 0);
            int key = BigEndianConverter.ReadInt32((IList<byte>)header, 4);
            canLoad = signature == 943868237 && 1668047468 == key;
        }
        return canLoad;
    }
    public LayerResource Load(StreamContainer stream, int length) {
        stream.Seek(8L, SeekOrigin.Begin);
        byte[] sizeBytes = PsdStringIO.ReadBytes(stream, 4L);
        BigEndianConverter.ReadInt32((IList<byte>)sizeBytes, 0);
        byte[] data = PsdStringIO.ReadBytes(stream, 4L);
        return new ClblResource(data);
    }
}
