using System;

/// <summary>
/// Represents a 12-byte buffer.
/// </summary>
internal sealed class TwelveByteBuffer
{
    private readonly byte[] signatureData;

    /// <summary>
    /// Initializes a new instance of the <see cref="TwelveByteBuffer"/> class.
    /// </summary>
    /// <param name="data">
    /// The byte array.</param>
    /// <exception cref="ArgumentException">
    /// data - length is not equal to 12.
    /// </exception>
    public TwelveByteBuffer(byte[] data)
    {
        ArgumentCheck.ThrowIfNull(data, StringTable.DecodeString(2109497878));
        if (data.Length != 12)
        {
            throw new ArgumentException(StringTable.DecodeString(2109242777), StringTable.DecodeString(2109242812));
        }

        this.signatureData = data;
    }

    /// <summary>
    /// Gets the stored bytes.
    /// </summary>
    /// <returns>The stored bytes.</returns>
    public byte[] GetKeyBytes()
    {
        return this.signatureData;
    }
}
