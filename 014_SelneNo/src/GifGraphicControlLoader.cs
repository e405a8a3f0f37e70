using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Gif;

/// <summary>
/// Pixel loader that loads GIF graphic control extension.
/// </summary>
internal sealed class GifGraphicControlLoader : GifBlockLoader
{
    /// <summary>
    /// Determines whether this instance can load the specified data.
    /// </summary>
    /// <param name="file">The input data.</param>
    /// <returns>
    /// True is data can be loaded.
    /// </returns> 
    public override bool CanLoad(StreamContainer file)
    {
        if (file == null)
        {
            throw new System.ArgumentNullException("file");
        }

        bool result = false;
        byte[] block = new byte[2];
        // A stream with fewer than two bytes left yields false instead of throwing.
        if (file.Read(block) == block.Length)
        {
            // 0x21 is the GIF extension introducer and 0xF9 is the graphic control label.
            result = block[0] == 0x21 && block[1] == 0xf9;
        }

        return result;
    }

    /// <summary>
    /// Loads and creates GIF block.
    /// </summary>
    /// <param name="file">The file from which to read.</param>
    /// <param name="colorPalette">The palette of GIF image.</param>
    /// <returns>
    /// The <see cref="IGifBlock" />.
    /// </returns>
    /// <exception cref="GifImageException">Empty graphics control extension.</exception>
    /// <exception cref="GifImageException">Invalid introducer.</exception>
    /// <exception cref="GifImageException">Invalid label.</exception>
    /// <exception cref="GifImageException">Invalid block terminator.</exception> 
    public override IGifBlock Load(StreamContainer file, IColorPalette colorPalette)
    {
        // The block is always 8 bytes: introducer, label, size byte 4, packed flags, a 2-byte
        // delay, transparent index, and a 0 terminator.
        byte[] bytes = GifHelpers.ReadBytes(file, 8);

        // GIF defines the following values for the introducer and extension label.
        if (bytes[0] != 0x21) throw new GifImageException("Empty graphics control extension.");
        if (bytes[1] != 0xf9) throw new GifImageException("Invalid introducer.");
        if (bytes[2] != 4) throw new GifImageException("Invalid label."); // Size of the block
        if (bytes[7] != 0x00) throw new GifImageException("Invalid block terminator.");

        // Byte 3 holds the packed flags, bytes 4 and 5 the delay time, and byte 6 the transparent
        // color index.
        return new SelneNo.FileFormats.Gif.Blocks.GifGraphicsControlBlock(bytes[3], System.BitConverter.ToUInt16(bytes, 4), bytes[6]);
    }
}
