/// <summary>
/// Reads a big-endian header: a 32-bit type code that ResetState requires to be Signature
/// (otherwise InvalidBoxException), then a 32-bit offset and four signature bytes.
/// </summary>
internal sealed class FormatHeader : ObjectRecord
{
    private byte[] signature;

    public override void ProcessRecord(BigEndianReader3 reader)
    {
        source = (BoxType3)(int)reader.ReadUInt32();
        ResetState();
        offset = reader.ReadUInt32();
        signature = reader.ReadBytes(4);
    }

    protected override void ResetState()
    {
        if (source != BoxType3.Signature)
        {
            throw new InvalidBoxException();
        }
    }
}
