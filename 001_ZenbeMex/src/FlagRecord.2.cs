/// <summary>
/// A BinaryBlobBase of kind BitConfig.Flag whose data bytes encode one boolean; BoolConverter.efis
/// builds those bytes and IsFlagged reads them back.
/// </summary>
internal sealed class FlagRecord : BinaryBlobBase
{
    public FlagRecord(bool option, bool flag, byte[] data) : base(BitConfig.Flag, option, flag, data)
    {
    }

    public FlagRecord(bool option, bool value) : base(BitConfig.Flag, option, false, BoolConverter.efis(value))
    {
    }

    /// <summary>
    /// Returns the value of this property.
    /// </summary>
    public bool IsFlagged()
    {
        return BoolConverter.efis(afkk);
    }
}
