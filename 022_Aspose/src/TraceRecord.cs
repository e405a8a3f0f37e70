/// <summary>
/// Record of a segment descriptor, an offset and a length; ToString appends each one through its
/// own string-table format string, in that order.
/// </summary>
internal struct TraceRecord
{
    public SegmentDescriptor Descriptor;
    public uint Offset;
    public uint Length;
    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.AppendFormat(StringTable.GetString(1625579781), this.Descriptor);
        builder.AppendFormat(StringTable.GetString(1625580014), this.Offset);
        builder.AppendFormat(StringTable.GetString(1625579985), this.Length);
        return builder.ToString();
    }
}
