/*
 * Recognizes a layer resource whose first eight bytes are the 8BIM signature and the brit key.
 * Load then reads the eight bytes that follow the twelve-byte header and wraps them in a
 * BritResource.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class BritResourceLoader : ILayerResourceLoader
{
    public BritResourceLoader()
    {
    }

    public bool CanLoad(StreamContainer a, int b)
    {
        bool c = false;
        byte[] d = new byte[8];
        int e = a.Read(d);
        // A short read leaves the result false.
        if (e == 8)
        {
            int f = BigEndianConverter.ReadInt32(d, 0);
            int g = BigEndianConverter.ReadInt32(d, 4);
            // 8BIM
            // brit
            c = f == 0x3842494D && 0x62726974 == g;
        }
        return c;
    }

    public LayerResource Load(StreamContainer a, int b)
    {
        // 4 len + 4 sig + 4 key => 12
        a.Seek(12, SeekOrigin.Begin);
        byte[] c = PsdStringIO.ReadBytes(a, 8L);

        BritResource d = new BritResource(c);
        return d;
    }
}
