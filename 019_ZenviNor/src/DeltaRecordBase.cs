/// <summary>
/// Base for records that keep the index passed to Attach as their layout mesh. Readiness needs that
/// mesh, the subclass check and then the base check, in that order. The row, header and encoder
/// lookups return null unless a subclass overrides them.
/// </summary>
internal abstract class DeltaRecordBase : BaseIdHandler
{
    private TriangleMesh layout;

    public TriangleMesh GetLayout()
    {
        return layout;
    }

    public override bool Attach(FileHeader9 header, ByteReader reader, EntityIndex index, bool flag)
    {
        // The cast goes through object, so an index that is not a TriangleMesh throws here before
        // base.Attach runs, and a null index is stored as null.
        layout = (TriangleMesh)(object)index;
        return base.Attach(header, reader, index, flag);
    }

    public virtual TriangleMeshTopology GetHeaderSource()
    {
        return null;
    }

    public virtual BoundaryGraphWalker GetRowSource(int index)
    {
        return null;
    }

    public virtual EncoderState GetEncoderState(int index)
    {
        return null;
    }

    protected abstract bool IsLayoutReady();

    protected override bool CheckLayoutReady()
    {
        // Short-circuits so the subclass IsLayoutReady never runs before Attach has stored a mesh.
        if (layout == null)
        {
            return false;
        }
        if (!IsLayoutReady())
        {
            return false;
        }
        return base.CheckLayoutReady();
    }
}
