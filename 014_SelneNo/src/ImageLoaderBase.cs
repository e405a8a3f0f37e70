/*
 * Base for image loaders over a PngStream: subclasses supply a signature and the load steps, and
 * the shared helpers check a signature and a stored CRC-32.
 */
using SelneNo;
using SelneNo.CoreExceptions;

internal abstract class ImageLoaderBase
{
    #region Public Methods and Operators
    public abstract int GetSignature();

    public abstract SerializableBlock LoadImage(PngStream stream, LoadOptions options);

    protected abstract SerializableBlock LoadImageBody(PngStream stream, int length);

    /// <summary>
    /// Skips 4 bytes from the current position, then compares the next Int32 with GetSignature().
    /// The stream is left after that Int32 whether or not it matches.
    /// </summary>
    public bool IsFormat(PngStream stream)
    {
        stream.Seek(4L, SeekOrigin.Current);
        return stream.ReadInt32() == this.GetSignature();
    }

    /// <summary>
    /// Steps back length + 4 bytes, computes a CRC-32 over that many bytes, and compares it with
    /// the Int32 read next; for example, length 13 rewinds 17 bytes.
    /// </summary>
    protected static bool MatchesSignatureAt(PngStream stream, int length)
    {
        stream.Seek(-length - 4, SeekOrigin.Current);
        int computed = Crc32Calculator.ComputeCrc32(stream.Stream, length + 4);
        int stored = stream.ReadInt32();
        return computed == stored;
    }

    #endregion

    #region Methods
    protected static System.Exception CreateLoadException()
    {
        throw new ImageLoadException(StringDecoder.DecodeString(312968950));
    }
    #endregion
}
