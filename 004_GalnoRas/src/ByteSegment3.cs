#region Usings

using System;

#endregion

/// <summary>
/// Holds a copy of a byte segment together with the parameters it came from.
/// </summary>
internal sealed class ByteSegment3 : ICipherParameters {
    /// <summary>
    /// Copied bytes.
    /// </summary>
    Byte[] bytes;
    /// <summary>
    /// Inner parameters.
    /// </summary>
    ICipherParameters inner;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteSegment3"/> class.
    /// </summary>
    /// <param name="parameters">Inner parameters.</param>
    /// <param name="source">Source data.</param>
    /// <param name="index">Start index in the data.</param>
    /// <param name="count">Count of bytes to copy.</param>
    public ByteSegment3(ICipherParameters parameters, Byte[] source, Int32 index, Int32 count) {
        // The bytes are copied, so later changes to the source array do not reach this instance; a
        // count of zero gives an empty array.
        this.bytes = new Byte[count];
        this.inner = parameters;
        // Array.Copy throws if index plus count runs past the end of source.
        Array.Copy(source, index, bytes, 0, count);
    }

    #endregion

    /// <summary>
    /// Gets the copied bytes.
    /// </summary>
    public Byte[] GetBytes() {
        // The held array itself is returned, so callers can change its contents.
        return this.bytes;
    }

    /// <summary>
    /// Gets the inner parameters.
    /// </summary>
    public ICipherParameters GetInner() {
        return this.inner;
    }
}
