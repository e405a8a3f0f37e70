/// <summary>
/// Three values read from a byte array.
/// </summary>
internal sealed class Vector3Data
{
    /// <summary>
    /// The first value.
    /// </summary>
    private long firstValue;

    /// <summary>
    /// The second value.
    /// </summary>
    private long secondValue;

    /// <summary>
    /// The third value.
    /// </summary>
    private long thirdValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector3Data"/> class.
    /// </summary>
    /// <param name="data">The data.</param>
    public Vector3Data(byte[] data)
    {
        // Three unsigned 32-bit values are read at byte offsets 0, 4 and 8, so data needs at least
        // 12 bytes. A shorter array throws ArgumentException, and null throws
        // ArgumentNullException. Byte order follows the machine's BitConverter.IsLittleEndian.
        // Widening to long keeps large values positive, so four 0xFF bytes read as 4294967295.
        this.SetFirstValue((long)System.BitConverter.ToUInt32(data, 0));
        this.SetSecondValue((long)System.BitConverter.ToUInt32(data, 4));
        this.SetThirdValue((long)System.BitConverter.ToUInt32(data, 8));
    }

    /// <summary>
    /// Gets the first value.
    /// </summary>
    /// <returns>The int64.</returns>
    public long GetFirstValue()
    {
        return this.firstValue;
    }

    /// <summary>
    /// Sets the first value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFirstValue(long value)
    {
        this.firstValue = value;
    }

    /// <summary>
    /// Gets the second value.
    /// </summary>
    /// <returns>The int64.</returns>
    public long GetSecondValue()
    {
        return this.secondValue;
    }

    /// <summary>
    /// Sets the second value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSecondValue(long value)
    {
        this.secondValue = value;
    }

    /// <summary>
    /// Gets the third value.
    /// </summary>
    /// <returns>The int64.</returns>
    public long GetThirdValue()
    {
        return this.thirdValue;
    }

    /// <summary>
    /// Sets the third value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetThirdValue(long value)
    {
        this.thirdValue = value;
    }
}
