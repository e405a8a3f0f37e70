/*
 * Detects and loads a custom layer resource whose block holds a length-prefixed data blob. The
 * blob is stored raw on the CustResource. It is also parsed as a 16-item OS type structure
 * collection, and those items are added to the resource; the stream is finally left just past the
 * blob.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class CustomResourceLoader : ILayerResourceLoader
{
    public CustomResourceLoader()
    {
    }

    public bool CanLoad(StreamContainer streamContainer, int length)
    {
        bool retVal = false;
        byte[] sig = new byte[8];
        // If fewer than 8 bytes can be read, the result is simply no match rather than an error.
        if (streamContainer.Read(sig) == 8)
        {
            int signature = BigEndianConverter.ReadInt32(sig, 0);
            int key = BigEndianConverter.ReadInt32(sig, 4);
            retVal = signature == 0x3842494D && (
                0x63757374 == key); // cust
        }
        return retVal;
    }

    public LayerResource Load(StreamContainer streamContainer, int length)
    {
        // Seeks to absolute offset 8, so the resource is expected to start at the beginning of the
        // stream; of the next 8 bytes only the last 4 are used, as the blob length.
        streamContainer.Seek(8, SeekOrigin.Begin);
        byte[] tmp = PsdStringIO.ReadBytes(streamContainer, 8);
        int unknownDataLength = BigEndianConverter.ReadInt32(tmp, 4);
        long unknownDataOffset = streamContainer.Position;
        if (unknownDataLength < 0 || unknownDataLength > streamContainer.Length - unknownDataOffset)
            throw new PsdImageException("Invalid custom resource data length.");
        byte[] unkownData = PsdStringIO.ReadBytes(streamContainer, unknownDataLength);
        // Rewinds to the blob start so the same bytes are parsed again. The final seek then moves
        // to blob start plus length: offset 16 with length 200 ends at 216.
        streamContainer.Seek(unknownDataOffset, SeekOrigin.Begin);
        tmp = PsdStringIO.ReadBytes(streamContainer, 4);
        int itemsCount = BigEndianConverter.ReadInt32(tmp, 0);

        if (itemsCount != 16) throw new PsdImageException(PexceptionMessages.InvalidDataCubeResource);
        ClassID macPath;
        string arbPath;
        OSTypeStructure[] items = OSTypeStructuresRegistry.ReadOSTypeStructCollectionWithClassIds(streamContainer, out arbPath, out macPath);

        var retVal = new CustResource(unkownData);
        foreach (var structure in items)
        {
            retVal.AddItem(structure);
        }
        streamContainer.Seek(unknownDataOffset + unkownData.Length, SeekOrigin.Begin); // Return to saved position
        return retVal;
    }
}
