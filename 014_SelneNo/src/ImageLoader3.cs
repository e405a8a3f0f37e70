using System;
using System.IO;

/// <summary>
/// Color replacements plus new EXIF color space
/// </summary>
[LabelAttribute]
internal sealed class ImageLoader3 : IChunkReader2
{
    /// <summary>
    /// Color replacements plus new EXIF color space
    /// </summary>
    public ImageLoader3()
    {
    }

    /// <summary>
    /// Gets the Resource ID.
    /// </summary>
    /// <value>The value.</value>
    public int GetCount()
    {
        return 1039;
    }

    /// <summary>
    /// Loads resource data from the specified array of bytes.
    /// </summary>
    /// <param name="bytes">The raw byte data.</param>
    /// <returns>The result block.</returns>
    /// <exception cref="System.ArgumentNullException">
    /// bytes
    /// </exception>
    public BinaryRecord ReadChunk(byte[] bytes)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(nameof(bytes));
        }

        RecordWithStream result = new RecordWithStream();
        if (bytes.Length != 0)
        {
            MemoryStream ms = new MemoryStream(bytes);
            result.SetStream(ms);
        }

        return result;
    }

}
