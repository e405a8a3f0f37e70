/// <summary>
/// Binary blob that passes its two flags and its data to the base with BitConfig.Binary.
/// </summary>
internal sealed class BinaryFormatHeader : BinaryBlobBase
{
    public BinaryFormatHeader(bool first, bool second, byte[] data) : base(BitConfig.Binary, first, second, data)
    {
    }
}
