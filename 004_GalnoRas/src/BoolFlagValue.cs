/// <summary>
/// Reads a one-byte flag: any nonzero first byte of Data counts as set.
/// </summary>
internal sealed class BoolFlagValue : BinaryRecordBase
{
    public bool IsSet()
    {
        return Data[0] != (byte)0;
    }
}
