/*
 * Detects and reads a layer resource from a stream in which offset 0 is the start of the resource.
 * CanLoad reads the first eight bytes as two integers and compares them with fixed values. Load
 * ignores the current position: it seeks to offset 8, reads a header and a descriptor, and leaves
 * the stream just past the descriptor.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources;

/// <summary>
/// vscg resource loader.
/// </summary>
internal sealed class VscgResourceLoader : ILayerResourceLoader
{
    /// <summary>
    /// Returns whenever resource can be loaded.
    /// </summary>
    /// <param name="data">Stream with resource to load.</param>
    /// <param name="length">Length of resource data.</param>
    /// <returns>Whenever resource can be loaded.</returns>
    public bool CanLoad(StreamContainer data, int length)
    {
        bool result = false;
        var b8 = new byte[8];

        // A short read of fewer than eight bytes leaves the result false.
        if (data.Read(b8) == 8)
        {
            int val1 = ByteReader.ReadInt32(b8, 0);
            int val2 = ByteReader.ReadInt32(b8, 4);

            result = (val1 == 943868237) && (1987273575 == val2);
        }

        return result;
    }

    /// <summary>
    /// Loads resource.
    /// </summary>
    /// <param name="data">Stream with resource to load.</param>
    /// <param name="length">Length of resource data.</param>
    /// <returns>Loaded resource.</returns>
    public LayerResource Load(StreamContainer data, int length)
    {
        int start = 8; // now read length and version:
        data.Seek(start, SeekOrigin.Begin);

        //Length of descriptor data
        byte[] buf = TextEncodingHolder2.ypc(data, 4 * 3);
        int dtlength = ByteReader.ReadInt32(buf, 0);
        int v = ByteReader.ReadInt32(buf, 4);
        // The third header integer must equal 16. Any other value throws before the descriptor is
        // parsed.
        if (ByteReader.ReadInt32(buf, 8) != 16)
        {
            throw new PsdImageException(StringTable.szd(1625621390));
        }

        //parse descriptor data
        string name;
        ClassID classid;
        OSTypeStructure[] structs = OSTypeStructuresRegistry.zwa(data, out name, out classid);

        var vscgRes = new VscgResource();
        vscgRes.SetKeyForData(v);
        vscgRes.SetDescriptorName(name);
        vscgRes.SetClassId(classid);
        vscgRes.Items = structs;

        // The length counts from offset 12, just after its own field. For example, a length of 100
        // leaves the stream at offset 112.
        data.Seek(start + 4 + dtlength, SeekOrigin.Begin);

        return vscgRes;
    }
}
