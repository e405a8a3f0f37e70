using System;
using System.Text;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;

/// <summary>
/// Represents loader of Application extension
/// </summary>
internal sealed class GifApplicationExtensionReader : GifBlockLoaderBase
{
    public GifApplicationExtensionReader()
    {
    }        

    /// <summary>
    /// Determines whether this instance can load the specified data.
    /// </summary>
    /// <param name="dataStreamContainer">The data stream container.</param>
    /// <returns>
    /// <c>true</c> if this instance can load the specified data; otherwise, <c>false</c>.
    /// </returns>
    /// <exception cref="ArgumentNullException">The stream is null.</exception>
    public override bool CanLoad(StreamContainer dataStreamContainer)
    {
        if (dataStreamContainer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522700071));
        }

        bool canLoad = false;
        // Reads two bytes and advances the stream past them. A short read returns false.
        var signature = new byte[2];
        if (dataStreamContainer.Read(signature) == signature.Length)
        {
            // 0x21 marks an extension and 0xFF marks an application extension.
            canLoad = signature[0] == 0x21 && signature[1] == 0xFF;
        }

        return canLoad;
    }

    /// <summary>
    /// Loads the application extension block from the specified stream.
    /// </summary>
    /// <param name="dataStreamContainer">Data stream with the block.</param>
    /// <param name="colorPalette">The color palette.</param>
    /// <returns>
    /// The application extension block
    /// </returns>
    /// <exception cref="GifImageException">Invalid Application extension signature or block size.</exception>
    public override IGifBlock Load(StreamContainer dataStreamContainer, IColorPalette colorPalette)
    {
        // The 14 bytes are the introducer, the label, the size byte, an 8-byte identifier and a
        // 3-byte authentication code.
        var baseBytes = GifStreamHelpers.ReadBlock(dataStreamContainer, 14);
        if (baseBytes[0] != 0x21)
        {
            throw new GifImageException(StringTable.GetString(1522700072));
        }

        if (baseBytes[1] != 0xFF)
        {
            throw new GifImageException(StringTable.GetString(1522700254));
        }
        // The size must cover at least the 11 bytes of identifier and code.
        if (baseBytes[2] < 11)
        {
            throw new GifImageException(StringTable.GetString(1522700161));
        }

        var identifier = Encoding.ASCII.GetString(baseBytes, 3, 8);
        var authenticationCode = new byte[3];
        Array.Copy(baseBytes, 11, authenticationCode, 0, 3);

        // Netscape is tested first. Otherwise the identifier is checked for XMP, and anything else
        // is Unknown.
        gxy blockFlag = gxy.Unknown;
        if (GifApplicationExtensionBlock.dmqh(identifier, authenticationCode))
        {
            blockFlag = gxy.Netscape;
        }
        else if (
            GifApplicationExtensionBlock.dmqi(
                new GifApplicationExtensionBlock(identifier, authenticationCode, (byte[])null)))
        {
            blockFlag = gxy.AdobeXmp;
        }

        var resourceLoader = ImageCodecFactory.Create(blockFlag);

        byte[] data;
        // A size above 11 means the stream is rewound 12 bytes to the size byte. The first 11
        // bytes read back are then removed to leave only the data.
        if (baseBytes[2] > 11)
        {

            // need to rewind to the begin of the block data
            dataStreamContainer.Seek(-12L, SeekOrigin.Current);
            var allBytes = resourceLoader.Encode(dataStreamContainer);
            data = new byte[allBytes.Length - 11];
            System.Buffer.BlockCopy(allBytes, 11, data, 0, data.Length);
        }
        else
        {
            data = resourceLoader.Encode(dataStreamContainer);
        }

        return new GifApplicationExtensionBlock(identifier, authenticationCode, data);
    }
}
