using SelneNo;
using SelneNo.FileFormats.Psd;

/// <summary>
/// Defines <see cref="RleCodec" />
/// </summary>
internal sealed class RleCodec : ICompressionCodec
{
    /// <summary>
    /// Gets the compression method
    /// </summary>
    /// <returns>The <see cref="CompressionMethod"/></returns>
    public CompressionMethod GetMethod()
    {
        return CompressionMethod.RLE;
    }
    /// <summary>
    /// The Decode
    /// </summary>
    /// <param name="stream">The stream<see cref="StreamContainer"/></param>
    /// <param name="offset">The offset<see cref="long"/></param>
    /// <param name="header">The header<see cref="PsdHeader"/></param>
    /// <param name="palette">The palette<see cref="ColorPalette2"/></param>
    /// <returns>The <see cref="ChannelLoader"/></returns>
    public ChannelLoader Decode(StreamContainer stream, long offset, PsdHeader header, ColorPalette2 palette)
    {
        return new PsdBufferedStream(stream, offset, header, palette);
    }
}
