/// <summary>
/// Represents a buffer of 16-bit sample values.
/// </summary>
[StringValue]
internal abstract class SampleBuffer2
{
    /// <summary>
    /// buffer
    /// </summary>
    private byte[] buffer;

    /// <summary>
    /// Event handler
    /// </summary>
    private System.EventHandler<CodeEventArgs> valueChanged;

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="SampleBuffer2"/> class.
    /// </summary>
    /// <param name="packetData">The packet data.</param>
    protected SampleBuffer2(byte[] packetData)
    {
        this.buffer = packetData;
    }
    #endregion

    #region Helpers

    /// <summary>
    /// Links the event handler.
    /// </summary>
    /// <param name="eventHandler">The event handler.</param>
    internal void AddValueChanged(System.EventHandler<CodeEventArgs> eventHandler)
    {
        // Lock-free add: retry until no other thread has replaced the delegate between reading and
        // swapping it in.
        System.EventHandler<CodeEventArgs> expected;
        System.EventHandler<CodeEventArgs> current = this.valueChanged;
        do
        {
            expected = current;
            System.EventHandler<CodeEventArgs> combined = (System.EventHandler<CodeEventArgs>)System.Delegate.Combine(expected, eventHandler);
            current = System.Threading.Interlocked.CompareExchange(
                ref this.valueChanged, combined, expected);
        } while (current != expected);
    }

    /// <summary>
    /// Unlinks the event handler.
    /// </summary>
    /// <param name="eventHandler">The event handler.</param>
    internal void RemoveValueChanged(System.EventHandler<CodeEventArgs> eventHandler)
    {
        // Same retry loop for removal; removing a handler that was never added leaves the list
        // unchanged.
        System.EventHandler<CodeEventArgs> expected;
        System.EventHandler<CodeEventArgs> current = this.valueChanged;
        do
        {
            expected = current;
            System.EventHandler<CodeEventArgs> remaining = (System.EventHandler<CodeEventArgs>)System.Delegate.Remove(expected, eventHandler);
            current = System.Threading.Interlocked.CompareExchange(
                ref this.valueChanged, remaining, expected);
        } while (current != expected);
    }

    /// <summary>
    /// Reads the value at offset 4.
    /// </summary>
    public short ReadShort()
    {
        // Offset 4 is in 16-bit units, so this reads bytes 8 and 9 of the buffer.
        return this.ReadShortAt(4);
    }

    /// <summary>
    /// Writes the value at offset 4.
    /// </summary>
    /// <param name="value">The value.</param>
    public void WriteShort(short value)
    {
        this.WriteShortAt(4, value);
    }

    /// <summary>
    /// Gets the packet data.
    /// </summary>
    public byte[] GetBuffer()
    {
        return this.buffer;
    }

    /// <summary>
    /// Sets the packet data.
    /// </summary>
    /// <param name="packetData">The packet data.</param>
    internal void SetBuffer(byte[] packetData)
    {
        this.buffer = packetData;
    }

    /// <summary>
    /// Gets a <see cref="System.Int16"/> value by given offset written big endian.
    /// </summary>
    /// <param name="offset">Offset of the value in 16-bit units.</param>
    /// <returns>
    ///   <see cref="System.Int16"/> value instance.
    /// </returns>
    protected internal short ReadShortAt(int offset)
    {
        this.ValidateOffset(offset);
        // Offsets count 16-bit slots, so slot 3 starts at byte 6, stored high byte first.
        return BigEndianConverter.ReadInt16BigEndian(this.buffer, offset * 2);
    }

    /// <summary>
    /// Sets a specified <see cref="System.Int16"/> value by given offset written big endian.
    /// </summary>
    /// <param name="offset">The offset.</param>
    /// <param name="value">The value.</param>
    protected internal void WriteShortAt(int offset, short value)
    {
        this.ValidateOffset(offset);
        this.ValidateValue(value);
        // The value is checked before the copy, so a value that is out of range leaves the buffer
        // unchanged and raises no event.
        System.Array.Copy(BigEndianConverter.Int16ToBigEndianBytes(value), 0, this.buffer, 2 * offset, 2);
        this.OnValueChanged(value);
    }

    /// <summary>
    /// Validates the value.
    /// </summary>
    /// <param name="value">The value.</param>
    private void ValidateValue(short value)
    {
        // Values outside -200 to 200 are rejected with FormatException.
        if (value < -200 || value > 200)
            throw new System.FormatException(ResourceStrings2.GetString(-923672008));
    }

    /// <summary>
    /// Validates the offset.
    /// </summary>
    /// <param name="offset">The offset.</param>
    private void ValidateOffset(int offset)
    {
        // Only the upper bound is checked; the largest offset allowed is 4, which needs a buffer
        // of at least 10 bytes.
        if (offset > 4)
            throw new System.FormatException(ResourceStrings2.GetString(-923671601));
    }

    /// <summary>
    /// Invokes the event handler.
    /// </summary>
    private void OnValueChanged(short value)
    {
        // Copies the field first so a handler removed on another thread cannot null it between the
        // test and the call.
        System.EventHandler<CodeEventArgs> handler = this.valueChanged;
        if (handler != null)
            handler(this, new CodeEventArgs(value));
    }
    #endregion
}
