using System;
using SelneNo;

/// <summary>
/// Payload bytes are written after the base data. GetExtraSize returns the payload length, so size
/// and written bytes always match.
/// </summary>
[Tag]
internal sealed class RawDataBlock2 : LinkedFileBase
{
    /// <summary>
    /// Data.
    /// </summary>
    private byte[] data = new byte[0];

    /// <summary>
    /// Initializes a new instance of the <see cref="RawDataBlock2"/> class.
    /// </summary>
    public RawDataBlock2()
        : base(BoxType2.Data2)
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RawDataBlock2"/> class.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="guid">The GUID.</param>
    /// <param name="name">The name.</param>
    /// <param name="id">The identifier.</param>
    /// <param name="data">The data.</param>
    public RawDataBlock2(int key, Guid guid, string name, string id, string data)
        : base(BoxType2.Data2, key, guid, name, id, data)
    {

    }

    /// <summary>
    /// Returns the stored array itself, so changes by the caller alter what is written.
    /// </summary>
    public byte[] GetPayload()
    {
        return this.data;
    }

    public void SetPayload(byte[] data)
    {
        // Keeps the given array reference. GetExtraSize reads its Length, so the payload must not
        // be null.
        this.data = data;
    }

    /// <summary>
    /// Gets length of the data in bytes.
    /// </summary>
    /// <returns>
    /// Length of the data in bytes.
    /// </returns>
    internal override int GetExtraSize()
    {
        return this.GetPayload().Length;
    }

    /// <summary>
    /// Writes the data.
    /// </summary>
    /// <param name="data">The stream to write to.</param>
    internal override void WriteExtraData(StreamContainer data)
    {
        data.Write(this.data);
    }
}
