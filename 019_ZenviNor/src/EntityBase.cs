/// <summary>
/// Holds state shared by entities: an owner fixed at construction, metadata, a position that starts
/// at -1, a byte payload and a length. The accessors read and write these fields directly, and all
/// but the metadata pair are virtual. The payload array is stored and returned by reference. The
/// length is kept separately and is not taken from the payload. Subclasses must implement one
/// abstract boolean method.
/// </summary>
internal abstract class EntityBase
{
    protected internal GammaKind owner;

    protected internal CellData metadata;

    internal int position = -1;

    internal byte[] payload;

    internal int length;

    public abstract bool __n4704ceda534f6dd80a5ad0ea();

    public EntityBase(GammaKind owner)
    {
        this.owner = owner;
    }

    public virtual byte[] GetPayload()
    {
        return this.payload;
    }

    public virtual void SetPayload(byte[] value)
    {
        this.payload = value;
    }

    public virtual int GetPosition()
    {
        return this.position;
    }

    public virtual void SetPosition(int value)
    {
        this.position = value;
    }

    public CellData GetMetadata()
    {
        return this.metadata;
    }

    public void SetMetadata(CellData value)
    {
        this.metadata = value;
    }

    public virtual int GetLength()
    {
        return this.length;
    }

    public virtual void SetLength(int value)
    {
        this.length = value;
    }
}
