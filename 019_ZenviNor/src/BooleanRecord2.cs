/// <summary>
/// This is the base class for a boolean value record.
/// </summary>
[StringValue]
internal abstract class BooleanRecord2 : ChunkDescriptor
{
    /// <summary>
    /// The value of this boolean record.
    /// </summary>
    private bool enabled;

    /// <summary>
    /// Creates the boolean record from a boolean value.
    /// </summary>
    /// <param name="value">A boolean value for this record.</param>
    protected BooleanRecord2(bool value)
    {
        SetEnabled(value);
    }

    /// <summary>
    /// Creates the boolean record from a 4-byte array.
    /// </summary>
    /// <param name="bytes">A 4-byte array holding the value in its first byte.</param>
    protected BooleanRecord2(byte[] bytes)
    {
        // Only exactly 4 bytes are accepted; any other length throws a FormatException naming the
        // concrete type.
        if (bytes.Length != 4)
            throw new System.FormatException(ResourceStrings2.GetString(-923666965) + GetType() + ResourceStrings2.GetString(-923666948));
        // Any nonzero first byte reads as true; the other three bytes are ignored.
        SetEnabled(System.Convert.ToBoolean(bytes[0]));
    }

    public override int GetId()
    {
        return 943868237;
    }

    public override int GetCrc()
    {
        // Payload size is 4 bytes, matching the padded body written below.
        return 4;
    }

    public override int GetFlags()
    {
        return 6;
    }

    /// <summary>
    /// Gets the value of this boolean record
    /// </summary>
    /// <returns>The value of this boolean record</returns>
    protected bool GetEnabled()
    {
        return enabled;
    }

    /// <summary>
    /// Sets the value of this boolean record
    /// </summary>
    /// <param name="value">The new value of this boolean record</param>
    protected void SetEnabled(bool value)
    {
        enabled = value;
    }

    /// <summary>
    /// Writes out the boolean record to a given StreamContainer
    /// </summary>
    /// <param name="outputContainer">The output StreamContainer object</param>
    /// <param name="startTiffDataOffset">The data offset</param>
    public override void WriteBody(ZenviNor.StreamContainer outputContainer, int startTiffDataOffset)
    {
        WriteOwnHeader(outputContainer);
        // The value is written as 1 or 0 in the first byte, padded with three zero bytes, so it
        // reads back through the byte-array constructor.
        byte[] data = new byte[] { System.Convert.ToByte(GetEnabled()), 0, 0, 0 };
        outputContainer.Write(data);
    }
}
