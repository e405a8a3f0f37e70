/*
 * Recognizes and loads one kind of layer resource. CanLoad reads an 8-byte header and compares its
 * two 32-bit values, read with BigEndianConverter, against fixed constants. Load skips that
 * header, reads a 4-byte length and returns the bytes that follow, wrapped in an NvrtResource.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class NvrtResourceLoader : ILayerResourceLoader
{
    public bool CanLoad(StreamContainer data, int length)
    {
        var result = false;
        var bytes = new byte[8];
        if (data.Read(bytes) == 8)
        {
            var sig = BigEndianConverter.ReadInt32( bytes, 0 );
            var type = BigEndianConverter.ReadInt32( bytes, 4 );
            result = sig == 0x3842494D && 0x6E767274 == type;
        }

        return result;
    }

    public LayerResource Load(StreamContainer data, int length)
    {
        data.Seek(8, SeekOrigin.Begin);
        var dataLength = PsdStringIO.ReadBytes( data, 4 );
        var nvtr = BigEndianConverter.ReadInt32( dataLength, 0 );
        // The 12 bytes of header and length are subtracted, so a 100-byte stream allows at most 88
        // content bytes. Negative lengths are rejected as well.
        if (nvtr < 0 || nvtr > data.Length - 12)
        {
            throw new global::System.IO.InvalidDataException( "The nvrt resource length exceeds the available data." );
        }

        var contents = PsdStringIO.ReadBytes( data, nvtr );

        var layerResource = new global::Aspose.PSD.FileFormats.Psd.Layers.LayerResources.NvrtResource( contents );
        return layerResource;
    }
}
