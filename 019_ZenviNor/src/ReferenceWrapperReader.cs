/// <summary>
/// Reads no bytes, replacing the header by reference with a ResetWorldTransformRecord that wraps
/// it.
/// </summary>
internal sealed class ReferenceWrapperReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 a, System.IO.Stream b)
    {
        var c = new ResetWorldTransformRecord(a);
        a = c;
        return true;
    }
}
