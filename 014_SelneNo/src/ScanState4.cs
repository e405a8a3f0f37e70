/// <summary>
/// Mutable holder for an owner, a context, a byte buffer, a position and a length, with one
/// unchecked get/set pair per field.
/// </summary>
internal sealed class ScanState4
{
    private igy owner;
    private bsx context;
    private uint position;
    private byte[] data;
    private uint length;

    public ScanState4()
    {
    }

    public igy GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(igy value)
    {
        this.owner = value;
    }

    public bsx GetContext()
    {
        return this.context;
    }

    public void SetContext(bsx value)
    {
        this.context = value;
    }

    public uint GetPosition()
    {
        return this.position;
    }

    public void SetPosition(uint value)
    {
        this.position = value;
    }

    public byte[] GetData()
    {
        return this.data;
    }

    public void SetData(byte[] value)
    {
        // Nothing here keeps position within length, or length within data.Length; callers must
        // keep them consistent.
        this.data = value;
    }

    public uint GetLength()
    {
        return this.length;
    }

    public void SetLength(uint value)
    {
        this.length = value;
    }
}
