using SelneNo;

[Label]
internal sealed class ContainerBlockLoader : ImageLoaderBase
{
    public ContainerBlockLoader()
    {
    }

    /// <summary>
    /// Checks if the specified resource block can be processed by this instance.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="id">The identifier.</param>
    /// <returns> True if resource block can be processed.</returns>
    public bool CanDecode(StreamContainer stream, int id)
    {
        // Always declines, so callers that check this first never reach ReadBlock.
        return false;
    }

    /// <summary>
    /// Gets the resource block from provided stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="id">The identifier.</param>
    /// <returns>Read resource block.</returns>
    public ImageHeaderBase ReadBlock(StreamContainer stream, int id)
    {
        // The start position is saved so any rejected block leaves the stream as it was found.
        var position = stream.Position;
        var t = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        if (t != 943868237 && t != 943863348)
        {
            stream.Seek(position, SeekOrigin.Begin);
            return null;
        }

        var l = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        RawBlock block = new RawBlock(t, l);
        long size;
        // For a known key with id 2 the length field is 8 bytes wide; otherwise it is 4 bytes.
        if (ImageHeaderBase.IsKnownSignature(l) && id == 2)
        {
            size = BigEndianConverter.ReadBigEndianInt64(PsdStrings.ReadBytes(stream, 8L), 0);
        }
        else
        {
            size = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        }

        // A negative size, or one larger than the bytes left, is rejected before allocating. For
        // example, a size of 100 with 60 bytes remaining returns null.
        if (size < 0 || size > stream.Length - stream.Position)
        {
            stream.Seek(position, SeekOrigin.Begin);
            return null;
        }

        block.SetData(PsdStrings.ReadBytes(stream, size));

        return block;
    }
}
