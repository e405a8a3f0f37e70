using System.IO;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Provides methods to read and manage record data.
/// </summary>
internal sealed class ByteBuffer2
{
    #region Fields

    /// <summary>
    /// The record data.
    /// </summary>
    private readonly byte[] _recordData;

    /// <summary>
    /// The record bytes readed.
    /// </summary>
    private int _recordDataBytesReaded;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteBuffer2"/> class.
    /// </summary>
    /// <param name="recordDataSize">
    /// The record data size.
    /// </param>
    public ByteBuffer2(int recordDataSize)
    {
        // The size is fixed at construction, and callers fill the buffer in pieces until IsFull.
        this._recordData = new byte[recordDataSize];
        this._recordDataBytesReaded = 0;
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// The get record data.
    /// </summary>
    /// <returns>
    /// The byte[].
    /// </returns>
    public byte[] GetBuffer()
    {
        return this._recordData;
    }

    /// <summary>
    /// The is full.
    /// </summary>
    /// <returns>
    /// The bool.
    /// </returns>
    public bool IsFull()
    {
        return this._recordDataBytesReaded == this._recordData.Length;
    }

    /// <summary>
    /// The insert data.
    /// </summary>
    /// <param name="length">
    /// The length.
    /// </param>
    /// <param name="reader">
    /// The reader.
    /// </param>
    /// <returns>
    /// The bool.
    /// </returns>
    /// <exception cref="EmfException">
    /// </exception>
    public bool ReadFrom(int length, BinaryReader reader)
    {
        // Writing into an already full buffer is an error, even with zero length.
        if (this._recordDataBytesReaded >= this._recordData.Length)
        {
            throw new EmfException(StringTable.GetString(1522682104));
        }

        // A piece that would overrun the record size is rejected before anything is read, so the
        // count stays consistent.
        if (this._recordDataBytesReaded + length > this._recordData.Length)
        {
            throw new EmfException(StringTable.GetString(1522682076));
        }

        // Read is repeated until the requested length arrives or the stream ends. The counter
        // advances only by the bytes the stream actually returned.
        var remaining = length;
        while (remaining > 0)
        {
            var read = reader.Read(this._recordData, this._recordDataBytesReaded, remaining);
            if (read <= 0)
            {
                break;
            }

            this._recordDataBytesReaded += read;
            remaining -= read;
        }

        // The return is true exactly when this piece completed the record.
        return this._recordDataBytesReaded == this._recordData.Length;
    }

    /// <summary>
    /// The insert data.
    /// </summary>
    /// <param name="data">
    /// The data.
    /// </param>
    /// <returns>
    /// The bool.
    /// </returns>
    /// <exception cref="EmfException">
    /// </exception>
    /// <exception cref="System.ArgumentException">
    /// </exception>
    public bool AppendBytes(byte[] data)
    {
        // A null array is rejected before the full and overrun checks.
        if (data == null)
        {
            throw new System.ArgumentException(StringTable.GetString(1522682059));
        }

        var length = data.Length;

        if (this._recordDataBytesReaded >= this._recordData.Length)
        {
            throw new EmfException(StringTable.GetString(1522682005));
        }

        if (this._recordDataBytesReaded + length > this._recordData.Length)
        {
            throw new EmfException(StringTable.GetString(1522682076));
        }

        // The copy always starts at index 0 of the source and takes the whole array.
        System.Array.Copy(data, 0, this._recordData, this._recordDataBytesReaded, data.Length);
        this._recordDataBytesReaded += length;

        // This returns true once the buffer holds exactly the preallocated record size.
        return this._recordDataBytesReaded == this._recordData.Length;
    }
    #endregion
}
