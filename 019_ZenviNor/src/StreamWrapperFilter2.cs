/// <summary>
/// Replaces the incoming header with a wrapped copy and always reports success.
/// </summary>
sealed class StreamWrapperFilter2 : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 a, System.IO.Stream b)
    {
        a = new WrappedPacketHeader(a);

        return true;
    }
}
