/*
 * Recognizes and reads an MLST layer resource block. CanLoad reads an eight-byte header and
 * accepts it only when its two integers equal fixed signature and key values. Load reads the
 * signature and key as ASCII, then an eight-byte length, a four-byte version and the OS-type
 * structures. It then seeks to the end given by the length and fills a new MlstResource with the
 * version, class name, class id and structures.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

///<Summary>
///Provides methods to load MLST layer resource.
///</Summary>
internal sealed class MlstLayerResourceLoader : ILayerResourceLoader
{
    public MlstLayerResourceLoader()
    {
    }

    public bool CanLoad(StreamContainer container, int resourceKey)
    {
        bool canLoad = false;
        byte[] header = new byte[8];
        if (container.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32(header, 0);
            int key = BigEndianConverter.ReadInt32(header, 4);
            // Both integers must match; a read shorter than eight bytes leaves the result false.
            canLoad = signature == 943868237 && 1835823988 == key;
        }

        return canLoad;
    }

    public LayerResource Load(StreamContainer container, int resourceKey)
    {
        string signature = System.Text.Encoding.ASCII.GetString(PsdStringIO.ReadBytes(container, 4));
        string key = System.Text.Encoding.ASCII.GetString(PsdStringIO.ReadBytes(container, 4));

        MlstResource resource;
        long length = BigEndianConverter.ReadInt64(
            PsdStringIO.ReadBytes(container, 8), 0);
        // The end is measured from the position just after the length field, so it covers the
        // version and the structures; position 20 and length 100 give an end of 120.
        long end = container.Position + length;
        int version = BigEndianConverter.ReadInt32(PsdStringIO.ReadBytes(container, 4), 0);

        OSTypeStructure[] structures = OSTypeStructuresRegistry.LoadStructures(container, out string className, out ClassID classId);

        // Seeking to the end skips any bytes the structure loader left unread, so the container is
        // placed just after the block however much the structures consumed.
        container.Seek(end, SeekOrigin.Begin);
        resource = new MlstResource();
        // Each SetValue call is a separate overload, chosen by the argument's type.
        resource.SetValue(version);
        resource.SetValue(className);
        resource.SetValue(classId);
        resource.SetValue(structures);

        return resource;
    }
}
