/*
 * Reports Raw as its compression method and, for image data, returns a LockedStreamWriter built
 * from the container, offset, header and decoder it is given.
 */
using System.Runtime.CompilerServices;
using SelneNo.FileFormats.Psd;

internal sealed class PsdFormatProvider : IPsdCompressionReader
{
    [System.Runtime.CompilerServices.SpecialName]
    public CompressionMethod GetCompressionMethod()
    {
        return CompressionMethod.Raw;
    }
    public DecodedImage ReadImageData(SelneNo.StreamContainer container, long offset, PsdHeader header, IBlockDecoder decoder
)
    {
        return new LockedStreamWriter(container, offset, header, decoder
        );
    }
}
