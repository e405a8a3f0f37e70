using SelneNo;

/// <summary>
///     Image Resource Handler for PSD version information
/// </summary>
[Tag]
internal sealed class PsdVersionInfoLoader : IStreamProbe
{
    #region Methods

    /// <summary>
    /// Determines whether this instance can read the specified stream.
    /// </summary>
    /// <param name="stream">StreamContainer to read from.</param>
    /// <param name="resourceBlockDataSize">The size of the resource data block.</param>
    /// <returns>
    /// true if stream can be read; otherwise, false.
    /// </returns>
    public bool IsValidHeader(StreamContainer stream, int resourceBlockDataSize)
    {
        var byteArr = new byte[8];
        if (stream.Read(byteArr) == 8)
        {
            // validate signature {8BIM}
            int signature = ByteOrderConverter.ReadInt32BigEndian(byteArr, 0);
            int resInt = ByteOrderConverter.ReadInt32BigEndian(byteArr, 4);
            return (signature == 0x3842494D) && (resInt == 0x76736D73);
        }
        return false;
    }

    /// <summary>
    /// Reads image resource block from the stream.
    /// </summary>
    /// <param name="stream">StreamContainer to read resource block from.</param>
    /// <param name="resourceBlockDataSize">The size of the resource data block.</param>
    /// <returns>
    /// ResourceBase instance.
    /// </returns>
    public ResourceBase ReadHeader(StreamContainer stream, int resourceBlockDataSize)
    {
        // skip header
        stream.Seek(8, SeekOrigin.Begin);

        // read data block size (int 32bit)
        var size = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0);

        return new TypeCodeProvider2(PsdIoHelpers.ReadBytes(stream, size));
    }

    #endregion
}
