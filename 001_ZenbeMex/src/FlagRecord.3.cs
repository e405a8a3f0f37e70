/// <summary>
/// A Flag-kind record whose payload is a boolean. The short constructor encodes the flag as bytes
/// and passes false as the base's third flag, and GetFlagValue decodes the payload.
/// </summary>
internal sealed class FlagRecord : BinaryRecord5
{
    public FlagRecord(bool isOptional, bool isUnknownOrElement, byte[] value)
        : base(RecordKind2.Flag, isOptional, isUnknownOrElement, value)
    {
    }

    /// <summary>
    /// Initializes a new instance of the FlagRecord class.
    /// </summary>
    public FlagRecord(bool isOptional, bool isUnknownOrElement)
        : base(RecordKind2.Flag, isOptional, false, BoolConverter.ToBytes(isUnknownOrElement))
    {
    }

    public bool GetFlagValue()
    {
        return BoolConverter.ToBoolean(base.Data);
    }
}
