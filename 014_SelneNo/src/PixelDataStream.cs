/*
 * Exposes the bytes of a pixel data source through the base stream buffer. The stream's length is
 * found by pulling the source's current bytes into that buffer.
 */
using System;

/// <summary>
/// Memory stream to read from pixel buffer
/// </summary>
internal sealed class PixelDataStream : SourceBase
{
    private readonly PixelDataSource source;

    public PixelDataStream(PixelDataSource source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522693574));
        }

        this.source = source;
    }

    public void SetPixelFormat(SelneNo.PixelDataFormat format)
    {
        source.SetPixelFormat(format);
    }

    /// <summary>
    /// Each call reads the source again and replaces the buffer, so the length it returns matches
    /// the latest bytes.
    /// </summary>
    protected override int GetLengthLimit()
    {
        byte[] buffer;
        source.TryReadBytes(out buffer);
        SetBuffer(buffer);
        return (int)base.Length;
    }
}
