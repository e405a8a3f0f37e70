/*
 * Recognizes and reads one family of layer effects resources from a PSD stream. CanLoad reads an
 * 8-byte header and accepts one fixed signature combined with one of three keys. Load reads that
 * header again, creates the effects resource that matches the key, checks two fixed fields, parses
 * the descriptor structures and then leaves the stream at the resource's declared end.
 * ReadFromSource chooses whether the descriptor is parsed directly from the stream or from a
 * bounded in-memory copy.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed partial class FxLayerResourceLoader : ILayerResourceLoader
{
    private bool readFromSource;

    public FxLayerResourceLoader()
    {
        // By default the descriptor is parsed directly from the stream.
        this.ReadFromSource = true;
    }

    public bool CanLoad(StreamContainer stream, int psdVersion)
    {
        bool canLoad = false;
        byte[] header = new byte[8];
        // If fewer than 8 bytes are read, canLoad stays false.
        if (stream.Read(header) == 8)
        {
            int signature = ByteReader.ToInt32(header, 0);
            int key = ByteReader.ToInt32(header, 4);
            canLoad = signature == 943868237 && (1818654770 == key || 1818654835 == key || 1819108984 == key);
        }

        return canLoad;
    }

    public LayerResource Load(StreamContainer stream, int psdVersion)
    {
        // Bytes 4 to 7 of the header select the concrete resource, and its type name is used only
        // in error messages.
        BaseFxResource resource = this.CreateResource(ByteReader.ToInt32(TextEncodingHolder2.ReadBytes(stream, 8L), 4));
        string resourceName = resource.GetType().Name;

        int length = ByteReader.ToInt32(TextEncodingHolder2.ReadBytes(stream, 4L), 0);
        // This is the end of the resource data: with a length of 100 read once the position
        // reaches 12, endPosition is 112.
        long endPosition = stream.Position + length;
        // The absolute seek to 12 expects the 8-byte header and the 4-byte length to start at
        // offset 0 of this stream.
        stream.Seek(12L, SeekOrigin.Begin);

        // This field must be 0 and the next one must be 16, or loading throws with the resource's
        // type name in the message.
        if (ByteReader.ToInt32(TextEncodingHolder2.ReadBytes(stream, 4L), 0) != 0)
        {
            throw new PsdImageException(StringTable.GetString(1625635248) + resourceName + StringTable.GetString(1625635211));
        }

        if (ByteReader.ToInt32(TextEncodingHolder2.ReadBytes(stream, 4L), 0) != 16)
        {
            throw new PsdImageException(StringTable.GetString(1625634939) + resourceName + StringTable.GetString(1625635211));
        }

        string className;
        ClassID classId;
        if (this.ReadFromSource)
        {
            OSTypeStructure[] structures = OSTypeStructuresRegistry.ReadStructures(stream, out className, out classId);
            resource.SetDescriptor(ArrayConverter.ToDescriptor(structures));
        }
        else
        {
            long size = endPosition - stream.Position;
            // A negative size, or one larger than what remains in the stream, is rejected: with
            // endPosition 112, position 20 and stream length 80, size 92 exceeds 60 and throws.
            if (size < 0L || size > stream.Length - stream.Position)
            {
                throw new PsdImageException("Invalid data length of " + resourceName + " resource.");
            }

            using (var container = new StreamContainer(new System.IO.MemoryStream(TextEncodingHolder2.ReadBytes(stream, size)), true))
            {
                OSTypeStructure[] structures = OSTypeStructuresRegistry.ReadStructures(container, out className, out classId);
                resource.SetDescriptor(ArrayConverter.ToDescriptor(structures));
            }
        }

        // Moves to the declared end whatever the parser consumed, so the data that follows is read
        // from its proper start.
        stream.Seek(endPosition, SeekOrigin.Begin);
        return resource;
    }
}
