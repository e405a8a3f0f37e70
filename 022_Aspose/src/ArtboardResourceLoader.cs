/*
 * Reads one kind of layer resource from a stream. CanLoad checks the first eight bytes: a fixed
 * signature, then one of three accepted keys. Load rereads from offset 4, builds the resource that
 * matches the key, and fills in its version, name, class id and items from the data that follows.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

// ReSharper disable once CheckNamespace
internal sealed partial class ArtboardResourceLoader : ILayerResourceLoader
{
    private const int ResourceSignature = 943868237;

    private const int ArtboardKey = 1634890850;

    private const int ArtboardDataKey = 1634890852;

    private const int ArtboardDefinitionKey = 1633838180;

    public bool CanLoad(StreamContainer a, int b)
    {
        var c = false;
        var d = new byte[8];
        if (a.Read(d) == 8)
        {
            var e = ByteReader.ReadInt32(d, 0);
            var f = ByteReader.ReadInt32(d, 4);
            c = (ResourceSignature == e) &&
                (ArtboardKey == f || ArtboardDataKey == f || ArtboardDefinitionKey == f);
        }

        return c;
    }

    public LayerResource Load(StreamContainer a, int b)
    {
        a.Seek(4, SeekOrigin.Begin);
        // Seeking to offset 4 skips the signature, so the stream must start at the resource. The
        // key read here picks the resource type through CreateResource.
        var c = ByteReader.ReadInt32(TextEncodingHolder2.ypc(a, 4), 0);
        var g = CreateResource(c);
        // This four-byte value is read only to move past it; the result is discarded.
        ByteReader.ReadInt32(TextEncodingHolder2.ypc(a, 4), 0);
        var f = ByteReader.ReadInt32(TextEncodingHolder2.ypc(a, 4), 0);
        var h = Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructuresRegistry.zwa(a, out var j, out var k);
        g.SetInfoVersion(f);
        g.SetInfoName(j);
        g.SetInfoClassId(k);
        g.Items = h;
        return g;
    }
}
