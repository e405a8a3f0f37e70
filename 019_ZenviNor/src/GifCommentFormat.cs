using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

/// <summary>
/// Provides loading of Comment extension from gif file.
/// </summary>
internal sealed class GifCommentFormat : HandleBase
{
    /// <summary>
    /// Verifies if the data is started with assumed bytes.
    /// </summary>
    /// <param name="streamContainer">Stream which contains data.</param>
    /// <returns>Returns true if data starts with assumed bytes, otherwise false.</returns>
    /// <exception cref="ArgumentNullException">Stream container should not be null.</exception>
    public override bool CanRead(StreamContainer streamContainer)
    {
        if (streamContainer == null)
        {
            throw new ArgumentNullException(nameof(streamContainer));
        }

        bool dataHas = false;
        var actHdr = new byte[2];
        // Fewer than two available bytes means the data cannot be read as a comment.
        if (streamContainer.Read(actHdr) == actHdr.Length)
        {
            // A comment block starts with the extension introducer 33 followed by the comment
            // label 254.
            dataHas = actHdr[0] == 33 && actHdr[1] == 254;
        }
        
        return dataHas;
    }

    /// <summary>
    /// Loads extension from associated data.
    /// </summary>
    /// <param name="streamContainer">Stream which contains data.</param>
    /// <param name="colorPalette">Color palette instance.</param>
    /// <returns>Returns comment extension instance.</returns>
    /// <exception cref="GifImageException">Throws in case Header or assumed bytes are not valid.</exception>
    public override IStreamWriter Read(StreamContainer streamContainer, IColorPalette colorPalette)
    {
        // Read checks the same two bytes again and throws instead of returning false, so it does
        // not depend on CanRead having been called.
        byte[] hdr = GifIoHelper.ReadBlock(streamContainer, 2);
        if (hdr[0] != 33)
        {
            throw new GifImageException("Unexpected comment extension Header.");
        }

        if (hdr[1] != 254)
        {
            throw new GifImageException("Unexpected comment Header");
        }

        // The comment text follows as sub-blocks, which are joined and decoded as ASCII.
        byte[] data = CodecFactory2.CreateCodec(BufferKind.SubBlocks).LoadData(streamContainer);
        return new AsciiTextBlock(System.Text.Encoding.ASCII.GetString(data, 0, data.Length));
    }
}
