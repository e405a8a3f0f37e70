/*
 * Detects and reads the lclr layer resource. CanLoad checks that the first eight bytes hold two
 * fixed Int32 values. Load seeks to offset 8, reads a 4-byte length, checks it against the bytes
 * left in the container, and wraps that many bytes in an LclrResource.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
internal sealed class LclrResourceLoader: ILayerResourceLoader
{
    public LclrResourceLoader()
    {
    }
    public bool CanLoad(StreamContainer container, int bufferLength)
    {
        bool flag = false;
        byte[] array = new byte[8];
        if (container.Read(array) == 8)
        {
            int signature = ByteReader.ReadInt32((IList<byte>)array, 0);
            int key = ByteReader.ReadInt32((IList<byte>)array, 4);
            flag = (((signature == 943868237) && (1818455154 == key)));
        }
        return flag;
    }
    public LayerResource Load(StreamContainer container, int bufferLength)
    {
        int offset = 8;
        container.Seek((long)offset, SeekOrigin.Begin);
        int num = ByteReader.ReadInt32((IList<byte>)TextEncodingHolder2.ypc(container, 4L), 0);
        // Negative lengths and lengths past the end are rejected; with 10 bytes left after the
        // length field, 10 passes and 11 throws.
        if (num < 0 || (long)num > container.Length - container.Position)
        {
            throw new PsdImageException("The lclr resource length is out of range.");
        }
        return new LclrResource(TextEncodingHolder2.ypc(container, (long)num));
    }
}
