/// <summary>
/// Reads an integer-point entity from the stream, wraps it in an ObjectWrapper4 built from the
/// incoming record and swaps that into the caller's reference.
/// </summary>
internal sealed class SectionReader5 : FrameReader
{
    internal override bool
    TryReadFrame
    (ref FileCacheKey options, System.IO.Stream data)
    {
        ObjectWrapper4 wrapper = new ObjectWrapper4(options);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(data);
        wrapper.SetInner((IntegerPoint)new IntPairReader3().ReadEntity(reader));
        options = wrapper;
        return true;
    }
}
