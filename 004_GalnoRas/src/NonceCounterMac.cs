/// <summary>
/// Produces a tag for each frame with an HMAC engine that is keyed once in the constructor.
/// ComputeTag feeds the engine a 13-byte header followed by the data, then finalizes through
/// MacUtilities.DoFinal. The header holds a 64-bit call counter at bytes 0–7, the frame type at
/// byte 8, SetHeaderBytes output from byte 9, and the length at bytes 11–12. The counter starts at
/// 0 and rises by one per call, so each tag depends on call order.
/// </summary>
internal sealed class NonceCounterMac
{
    protected long blockCounter;

    protected HmacDigest engine;

    public NonceCounterMac(IByteStream stream, byte[] key, int offset, int length)
    {
        engine = new HmacDigest(stream);
        KeyParameter keyParameter = new KeyParameter(key, offset, length);
        engine.Write(keyParameter);
        blockCounter = 0L;
    }

    public int GetOutputSize()
    {
        return engine.Position();
    }

    public byte[] ComputeTag(FrameType frameType, byte[] data, int offset, int length)
    {
        byte[] header = new byte[13];
        long counter = blockCounter;
        blockCounter = counter + 1;
        BigEndianIO.SetInt64At(counter, header, 0);
        BigEndianIO.SetByteAt((byte)frameType, header, 8);
        BigEndianIO.SetHeaderBytes(header, 9);
        BigEndianIO.SetInt16At(length, header, 11);
        engine.WriteBytes(header, 0, header.Length);
        engine.WriteBytes(data, offset, length);
        byte[] result = MacUtilities.DoFinal(engine);
        return result;
    }
}
