using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
///     Reads a resource block embedded in a host file.
/// </summary>
[Label]
internal sealed class PsdBlockReader3 : ImageLoaderBase
{
    /// <summary>
    /// The resource block signature.
    /// </summary>
    private const int BlockSignature = 943868237;

    /// <summary>
    /// The resource block kind.
    /// </summary>
    private const int BlockKind = 1819501428;

    /// <summary>
    /// Determines whether this instance can read a block from the specified stream.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="length">The length.</param>
    /// <returns>
    /// <c>true</c> if this instance can read the stream container; otherwise <c>false</c>.
    /// </returns>
    public bool CanRead(StreamContainer streamContainer, int length)
    {
        bool result = false;

        // read header
        byte[] bytes = new byte[8];
        if (streamContainer.Read(bytes) == 8)
        {
            // verify signature and version
            int signature = BigEndianConverter.ReadBigEndianInt32(bytes, 0);
            int version = BigEndianConverter.ReadBigEndianInt32(bytes, 4);
            result = signature == BlockSignature && BlockKind == version;
        }

        return result;
    }

    /// <summary>
    /// Reads a block from the specified stream.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="length">The length.</param>
    /// <returns>Loaded block.</returns>
    public ImageHeaderBase ReadBlock(StreamContainer streamContainer, int length)
    {
        // skip header
        streamContainer.Seek(8L, SeekOrigin.Begin);

        // read block size
        byte[] bytes = PsdStrings.ReadBytes(streamContainer, 4L);
        int l = BigEndianConverter.ReadBigEndianInt32(bytes, 0);

        // read block data
        bytes = PsdStrings.ReadBytes(streamContainer, l);

        // create block object
        var resource = new PsdHeaderBlock();
        int colorMode = BigEndianConverter.ReadBigEndianInt32(bytes, 0);
        resource.ColorMode = (ColorModeType)colorMode;

        if (l >= 12)
        {
            if (BigEndianConverter.ReadBigEndianInt32(bytes, 4) != BlockSignature)
            {
                throw new PsdImageException(StringTable.GetString(1522743588));
            }

            var blendMode = (BlendMode)BigEndianConverter.ReadBigEndianUInt32(bytes, 8);
            resource.SetExtraInfo(blendMode);

            if (l >= 16)
            {
                int channel = BigEndianConverter.ReadBigEndianInt32(bytes, 12);
                resource.SetChannelOffset((ChannelId2)channel);
            }
        }

        return resource;
    }
}
