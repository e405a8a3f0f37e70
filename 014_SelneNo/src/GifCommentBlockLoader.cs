/*
 * Recognizes and parses a GIF comment block. CanLoad reads two bytes and reports true only when
 * they are 0x21 followed by 0xFE. Load reads a two-byte header and throws GifImageException if
 * either byte differs. It then reads the data block contents and decodes them as ASCII into a
 * GifCommentBlock.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;

internal sealed class GifCommentBlockLoader : GifBlockLoaderBase
{
    #region Constructors

    public GifCommentBlockLoader()
    {
    }

    public override bool CanLoad(StreamContainer streamContainer)
    {
        if (streamContainer == null)
        {
            throw new ArgumentNullException("streamContainer");
        }

        bool canProcess = false;

        var header = new byte[2];
        // Reading fewer than two bytes gives false instead of an exception.
        if (streamContainer.Read(header) == header.Length)
        {
            canProcess = header[0] == 0x21 && header[1] == 0xfe;
        }

        return canProcess;
    }

    #endregion

    public override IGifBlock Load(StreamContainer streamContainer, IColorPalette palette)
    {
        var header = GifStreamHelpers.ReadBlock(streamContainer, 2);
        if (header[0] != 0x21)
            throw new GifImageException("First byte of comment block must be always 0x21");
        if (header[1] != 0xfe)
            throw new GifImageException("Second byte of comment block must be always 0xFE");

        var bytes = ImageCodecFactory.Create(DataBlockKind.Default).ReadDataBlockContents(streamContainer);

        return new GifCommentBlock(System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length));
    }
}
