internal class BinaryHeaderReader : ViewportFlagCodec
{
    protected override long ReadOffset()
    {
        return this.ReadLongValue();
    }

    protected override short ReadFlags()
    {
        return this.ReadShortField();
    }

    /// <summary>
    /// Size is always reported as zero.
    /// </summary>
    protected override long ReadSize()
    {
        return 0L;
    }

    /// <summary>
    /// Header count excludes the offset and a further 16 bytes. Example: total 100 with offset 20
    /// gives 64.
    /// </summary>
    protected override void WriteHeader(int total, int offset)
    {
        this.SetHeaderCount(total - offset - 16);
    }

    /// <summary>
    /// Consumes one integer and discards it.
    /// </summary>
    protected override void SkipHeader()
    {
        this.ReadInt();
    }
}
