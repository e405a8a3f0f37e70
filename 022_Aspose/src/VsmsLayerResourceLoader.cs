/*
 * Recognizes a layer resource by two 32-bit header values, then reads a 32-bit descriptor length
 * and that many bytes into a VsmsResource, rejecting lengths that are negative or exceed the bytes
 * left.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class VsmsLayerResourceLoader : ILayerResourceLoader
{
    public VsmsLayerResourceLoader()
    {
    }

    /// <inheritdoc />
    public bool CanLoad(StreamContainer stream, int resourceId)
    {
        var canLoad = false;
        var header = new byte[2 * sizeof(int)];
        // A read shorter than eight bytes leaves canLoad false rather than throwing.
        if (stream.Read(header) == 2 * sizeof(int))
        {
            var sign = ByteReader.ReadInt32(header, 0);
            var creator = ByteReader.ReadInt32(header, 4);
            canLoad = sign == 943868237 && creator == 1987276147;
        }

        return canLoad;
    }

    /// <inheritdoc />
    public LayerResource Load(StreamContainer stream, int resourceId)
    {
        // Seeks to absolute offset 8, so Load does not depend on where CanLoad left the stream.
        stream.Seek(2 * sizeof(int), SeekOrigin.Begin);
        var descrLength = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, 4L), 0);
        var position = stream.Seek(0, SeekOrigin.Current);
        // E.g. a 100-byte stream at position 12 leaves 88, so lengths 0 to 88 pass.
        var remaining = stream.Seek(0, SeekOrigin.End) - position;
        stream.Seek(position, SeekOrigin.Begin);
        if (descrLength < 0 || descrLength > remaining)
        {
            throw new System.IO.InvalidDataException("The descriptor length does not fit into the resource data.");
        }

        return new VsmsResource(TextEncodingHolder2.ypc(stream, descrLength));
    }
}
