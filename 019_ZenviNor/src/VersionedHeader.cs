/// <summary>
/// Mutable holder built on ShallowCopyable, with four short fields (version, revision, depth,
/// layer), two byte fields (mode, kind) and a byte payload. The setters do no range checks. The
/// payload array is kept by reference, so later changes to the array passed to SetPayload, or to
/// the one GetPayload returns, show up in this header.
/// </summary>
internal sealed class VersionedHeader : ShallowCopyable
{
    private short version;
    private short revision;
    private short depth;
    private short layer;
    private byte mode;
    private byte kind;
    private byte[] payload;

    public short GetVersion()
    {
        return this.version;
    }

    public void SetVersion(short value)
    {
        this.version = value;
    }

    public short GetRevision()
    {
        return this.revision;
    }

    public void SetRevision(short value)
    {
        this.revision = value;
    }

    public short GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(short value)
    {
        this.depth = value;
    }

    public short GetLayer()
    {
        return this.layer;
    }

    public void SetLayer(short value)
    {
        this.layer = value;
    }

    public byte GetMode()
    {
        return this.mode;
    }

    public void SetMode(byte value)
    {
        this.mode = value;
    }

    public byte GetKind()
    {
        return this.kind;
    }

    public void SetKind(byte value)
    {
        this.kind = value;
    }

    public byte[] GetPayload()
    {
        return this.payload;
    }

    public void SetPayload(byte[] value)
    {
        this.payload = value;
    }
}
