/// <summary>
/// Writes a subclass's payload after a 32-bit field holding payload length minus four, followed by
/// the payload's Crc32.Compute checksum.
/// </summary>
internal abstract class ChecksummedBlock
{
    protected ChecksummedBlock()
    {
    }
    public void WriteWithChecksum(BigEndianStream stream)
    {
        byte[] payload = GetPayload();
        int checksum = Crc32.Compute(payload, payload.Length);
        long length = payload.Length - 4;
        stream.WriteUInt32((uint)length);
        stream.Write(payload, 0, payload.Length);
        stream.WriteUInt32((uint)checksum);
    }
    protected abstract byte[] GetPayload();
}
