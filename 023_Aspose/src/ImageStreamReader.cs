/// <summary>
/// Replaces the caller's record with an m1 built from it, passes one IntPair read from the stream
/// to its d method, and always returns true.
/// </summary>
internal sealed class ImageStreamReader : ChunkHandler
{
    public ImageStreamReader()
    {
    }

    internal override bool QAiFd(ref Record2 record, System.IO.Stream stream)
    {
        m1 result = new m1(record);
        System.IO.BinaryReader br = new System.IO.BinaryReader(stream);

        var element = new IntPairReader().ReadElement(br);
        result.d((IntPair)(object)element);

        record = result;
        return true;
    }
}
