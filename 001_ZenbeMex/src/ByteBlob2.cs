using System;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Stores a block of bytes that may hold ASCII text.
/// </summary>
internal sealed partial class ByteBlob2 : KeyBase, IEquatable<ByteBlob2>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ByteBlob2"/> class.
    /// </summary>
    /// <param name="data">The bytes.</param>
    /// <exception cref="System.ArgumentException">Bytes not specified</exception>
    public ByteBlob2(byte[] data) : this(data, false, default(ChunkTag))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteBlob2"/> class.
    /// </summary>
    /// <param name="data">The bytes.</param>
    /// <param name="isText">True if the <paramref name="data"/> holds ASCII text; otherwise false.</param>
    /// <exception cref="System.ArgumentException">Bytes not specified</exception>
    public ByteBlob2(byte[] data, bool isText) : this(data, isText, default(ChunkTag))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteBlob2"/> class.
    /// </summary>
    /// <param name="data">The bytes.</param>
    /// <param name="isText">True if the <paramref name="data"/> holds ASCII text; otherwise false.</param>
    /// <param name="tag">The chunk tag.</param>
    /// <exception cref="System.ArgumentException">Bytes not specified</exception>
    public ByteBlob2(byte[] data, bool isText, ChunkTag tag) : base(KeyKind.Data, tag)
    {
        // An empty array is accepted; only null is rejected.
        if (data == null)
            throw new ArgumentException(StringTable2.Lookup(-2076845571));

        // The array is kept by reference, so later changes by the caller show through GetPayload
        // and the hash code.
        payload = data;
        isTextual = isText;
    }

    /// <summary>
    /// Gets the stored bytes.
    /// </summary>
    /// <value>The bytes.</value>
    public byte[] GetPayload()
    {
        return payload;
    }

    /// <summary>
    /// Gets a value indicating whether the stored bytes hold ASCII text.
    /// </summary>
    /// <value>
    /// <see langword="true" /> if the bytes hold text; otherwise, <see langword="false" />.
    /// </value>
    public bool IsTextual()
    {
        return isTextual;
    }

    /// <summary>
    /// Gets the stored bytes as an ASCII string, or <see langword="null" /> if they do not hold text.
    /// </summary>
    public string AsText()
    {
        if (!IsTextual())
            return null;

        // Non-ASCII bytes decode to question marks, so text made from them does not round-trip.
        return Encoding.ASCII.GetString(GetPayload(), 0, GetPayload().Length);
    }

    /// <inheritdoc />
    public override bool Equals(KeyBase other)
    {
        ByteBlob2 value = other as ByteBlob2;
        // Delegates to the IEquatable overload, so all equality paths share one comparison.
        return value != null && this.Equals(value);
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        ByteBlob2 value = obj as ByteBlob2;
        return value != null && this.Equals(value);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Kind, bytes and the text flag all feed the hash, so blobs differing only in isTextual
        // hash apart.
        return HashCombiner3.Combine(this.GetKind(), GetPayload(), IsTextual());
    }

    /// <summary>
    /// The stored bytes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte[] payload;

    /// <summary>
    /// Flag indicating whether the bytes hold ASCII text.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool isTextual;
}
