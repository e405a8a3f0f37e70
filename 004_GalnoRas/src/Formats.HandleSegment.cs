/// <summary>
/// Describes a segment of a fixed eight-byte length, tagged as a handle and placed at a given
/// offset. Its handle value is read from the metadata node's current value on each call, and
/// ToString shows that value as "[h] -&gt; value". HasData is true only when the raw byte array is
/// non-null.
/// </summary>
internal sealed class HandleSegment : AlignedSegment
{
    private byte[] rawBytes;
    private MetadataNode handleInfo;

    public HandleSegment(uint offset, MetadataNode handleInfo) : base(offset)
    {
        SetHandleInfo(handleInfo);
    }

    public override TagKind GetKind()
    {
        return TagKind.Handle;
    }

    public override uint Length
    {
        get { return 8u; }
    }

    public byte[] GetRawBytes()
    {
        return rawBytes;
    }

    public MetadataNode GetHandleInfo()
    {
        return handleInfo;
    }

    private void SetHandleInfo(MetadataNode value)
    {
        handleInfo = value;
    }

    public uint GetHandleValue()
    {
        return GetHandleInfo().CurrentValue();
    }

    public override bool HasData
    {
        get { return GetRawBytes() != null; }
    }

    public override string ToString()
    {
        return string.Format("[h] -> {0}", GetHandleValue());
    }
}
