/// <summary>
/// opiFd returns its input array unchanged; the unit size is b + 3, and the total size is c × t ×
/// unit size.
/// </summary>
internal sealed class IdentityFilter : Gp, op
{
    public IdentityFilter(TiffDirectory directory) : base(directory)
    {
    }

    public byte[] opiFd(byte[] data)
    {
        return data;
    }

    public int GetUnitSize()
    {
        return 1 + this.b + 2;
    }

    public long GetTotalSize()
    {
        return this.c * this.t * GetUnitSize();
    }
}
