/// <summary>
/// Overrides one header read step so that it calls ReadBit once; the bit read is not stored on the
/// object.
/// </summary>
internal sealed class FlagRule : BinaryHeaderReader
{
    protected override void __n60bb9ff4dabfa63a734b7d69()
    {
        bool enc = this.ReadBit();
    }
}
