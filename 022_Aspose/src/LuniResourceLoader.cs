using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Class LuniResourceLoader.
/// </summary>
internal sealed class LuniResourceLoader : ILayerResourceLoader
{
    private const int Signature = 0x3842494D;

    private const int LuniResourceType = 0x6C756E69;

    private const int SignatureAndTypeLength = 8;

    /// <summary>
    /// Determines whether this instance can load the specified source.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="length">The length.</param>
    /// <returns><c>true</c> if this instance can load the specified source; otherwise, <c>false</c>.</returns>
    public bool CanLoad(StreamContainer source, int length)
    {
        bool result = false;
        byte[] bytes = new byte[8];
        // Reads 8 bytes from the current position, so the stream must sit at the resource start. A
        // short read gives false.
        if (source.Read(bytes) == 8)
        {
            // Both fields are big-endian, and each must equal its constant.
            int signature = ByteReader.ToInt32BE(bytes, 0);
            int type = ByteReader.ToInt32BE(bytes, 4);

            result = signature == Signature && LuniResourceType == type;
        }

        return result;
    }

    /// <summary>
    /// Loads resource using the specified source.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="length">The resource length.</param>
    /// <returns>LayerResource.</returns>
    public LayerResource Load(StreamContainer source, int length)
    {
        // The seek is absolute, so the resource must start at offset 0 of the source, and the name
        // length follows signature and type.
        source.Seek(SignatureAndTypeLength, SeekOrigin.Begin);

        var bytes = TextEncodingHolder2.ReadBytes(source, 4);
        var newNameLength = ByteReader.ToInt32BE(bytes, 0);
        // Negative lengths and lengths past the remaining bytes throw ImageLoadException instead
        // of reading beyond the stream.
        if (newNameLength < 0 || newNameLength > source.Length - source.Position)
        {
            throw new ImageLoadException("Unicode layer name length is out of range.");
        }

        bytes = TextEncodingHolder2.ReadBytes(source, newNameLength);
        // The name bytes are zero-padded up to a multiple of 4, so 6 bytes become 8 and 8 stay 8.
        if ((newNameLength % 4) != 0)
        {
            // add padding
            var tempBytes = new byte[newNameLength + (4 - newNameLength % 4)];
            Array.Copy(bytes, 0, tempBytes, 0, newNameLength);
            bytes = tempBytes;
        }

        var res = new LuniResource();
        res.Initialize(bytes);
        return res;
    }
}
