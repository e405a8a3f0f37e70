/*
 * Detects and loads a layer resource holding vector path data. CanLoad reads eight bytes and
 * compares two big-endian integers with fixed values. Load reads a length, a version and a marker
 * that must be 16, parses the OS-type structures into a VogkResource, and then skips any bytes
 * left inside the declared length so the stream ends past the resource.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class VogkResourceLoader : ILayerResourceLoader
{
    #region ILayerResourceLoader Members

    public bool CanLoad(StreamContainer psdLoadStream, int length)
    {
        var loaded = false;

        var header = new byte[8];
        // Reading fewer than eight bytes makes the check fail instead of throwing.
        if (psdLoadStream.Read(header) == 8)
        {
          var clID = ByteReader.ReadBigEndianInt32(header, 0);
          var version = ByteReader.ReadBigEndianInt32(header, 4);
          // Both integers must match; a mismatch in either leaves loaded false.
          loaded = (clID == 943868237) && (1987012459 == version);
        }

        return loaded;
    }

    #endregion
    public LayerResource Load(StreamContainer psdLoadStream, int length)
    {            
        // Seeks to absolute offset 8, past the eight header bytes CanLoad reads, so the stream
        // must begin at the resource header.
        psdLoadStream.Seek(8, SeekOrigin.Begin);
        var osTypeLen = ByteReader.ReadBigEndianInt32(TextEncodingHolder2.ReadBytes(psdLoadStream, 4), 0);

        // Start of the block covered by osTypeLen; it is used later to find where that block ends.
        long startPos = psdLoadStream.Position;
        var buffer = TextEncodingHolder2.ReadBytes(psdLoadStream, 8);
        var version = ByteReader.ReadBigEndianInt32(buffer, 0);
        var data = ByteReader.ReadBigEndianInt32(buffer, 4);

        // The stream is read only when this marker is 16; any other value throws before parsing
        // begins.
        if (data != 16)
            throw new PsdImageException("Invalid data identifier. Should be always value 16.");

        string name;
        ClassID classID;
        var structures = OSTypeStructuresRegistry.LoadVectorPathData(psdLoadStream, out name, out classID);
        var vogkResource = new VogkResource
            {
                Version = version
            };
        vogkResource.SetOSTypeStructures(structures);

        // Only skips forward; if parsing already reached or passed the declared end, nothing is
        // done. For example, start 12, length 100 and position 90 give a skip of 22 bytes.
        if (startPos + osTypeLen > psdLoadStream.Position)
        {
            var delta = startPos + osTypeLen - psdLoadStream.Position;
            // A skip longer than the bytes left in the stream is rejected.
            if (delta > psdLoadStream.Length - psdLoadStream.Position)
                throw new PsdImageException("Invalid vector data length.");

            TextEncodingHolder2.ReadBytes(psdLoadStream, delta);
        }

        return vogkResource;
    }
}
