/// <summary>
/// Base for objects that read from a bit buffer at a bit offset and can reload that buffer from the
/// owning BitWriter5 through RefreshData, which needs an owner set.
/// </summary>
internal abstract class CadObjectBase2
{
    protected BitBuffer buffer;
    protected long offset;
    protected BitWriter5 owner;

    public  CadObjectBase2(BitBuffer buffer, long offset, BitWriter5 owner)
    {
        this.buffer = buffer;
        this.offset = offset;
        this.owner = owner;
    }

    public long GetOffset()
    {
        return this.offset;
    }

    public BitWriter5 GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(BitWriter5 owner)
    {
        this.owner = owner;
    }

    protected void RefreshData()
    {
        this.buffer = this.GetOwner().GetWrittenBits();
    }
}
