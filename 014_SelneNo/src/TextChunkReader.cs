using System.Text;

internal sealed class TextChunkReader : PngChunk
{
    public TextChunkReader()
    {
    }

    #region Properties
    /// <summary>
    /// Gets the chunk type.
    /// </summary>
    public override ChunkName ChunkType()
    {
        return ChunkName.tEXt;
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Reads a keyword and its text, separated by a zero byte.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="length">Length of buffer.</param>
    /// <returns>The read record.</returns>
    protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
    {
        StringRecord result = new StringRecord();
        var buffer = new byte[length];
        stream.Read(buffer, 0, buffer.Length);

        int separator = 0;
        for (; separator < buffer.Length; separator++)
        {
            if (buffer[separator] == 0)
            {
                break;
            }
        }

        if (length == 0)
        {
            result.SetKeyName(string.Empty);
            result.SetValueText(string.Empty);
        }
        else
        {
            result.SetKeyName(Encoding.UTF8.GetString(buffer, 0, separator));
            result.SetValueText(separator < buffer.Length
                ? Encoding.UTF8.GetString(buffer, separator + 1, buffer.Length - separator - 1)
                : string.Empty);
        }

        return result;
    }
    #endregion
}
