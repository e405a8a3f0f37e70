/*
 * Reports raw compression and creates a PsdImage2, passing every argument of the read call
 * unchanged to its constructor.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;
using SelneNo.Sources;

[Tag]
internal sealed class PsdImageFactory : IPsdReader
{
    public CompressionMethod GetCompression() { return CompressionMethod.Raw; }

    public Image2 ReadLayers(StreamContainer stream, long position, PsdHeader header, IIntBlockWriter writer, StreamSource source, StreamSource secondSource, LoadOptions loadOptions)
    {
        return new PsdImage2(stream, position, header, writer, source, secondSource, loadOptions);
    }
}
