/*
 * Wraps a Cad3DFace for the entity handler base and keeps its own reference to it, which GetFace
 * and SetFace read and replace. HasExtendedData and HasExtraData each call two empty virtual hooks
 * in a fixed order and then always return true, so derived classes supply the real reading. Text
 * reads and writes are passed to ReadLabel and WriteLabel.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class Cad3DFaceRecord : CadEntityHandler2
{
    private Cad3DFace face;

    public Cad3DFaceRecord(Cad3DFace face, AcDbObjectType objectType, DimensionData dimensionData)
        : base(face, objectType, dimensionData)
    {
        this.face = face;
    }

    protected Cad3DFace GetFace()
    {
        return this.face;
    }

    protected void SetFace(Cad3DFace value)
    {
        this.face = value;
    }

    public override bool HasExtendedData()
    {
        // OnPreRead always runs before OnReadExtended. An override of either hook can rely on that
        // order, and the method reports true whatever the hooks do.
        this.OnPreRead();
        this.OnReadExtended();
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        // The same writer goes to both hooks, entity-specific data first and common data second.
        this.OnReadEntity(writer);
        this.OnReadCommon(writer);
        return true;
    }

    protected virtual void OnPreRead()
    {
    }

    protected virtual void OnReadExtended()
    {
    }

    protected virtual void OnReadEntity(BitWriter5 writer)
    {
    }

    protected virtual void OnReadCommon(BitWriter5 writer)
    {
    }

    internal override string ReadText()
    {
        return this.ReadLabel();
    }

    internal override void WriteText(string value)
    {
        this.WriteLabel(value);
    }
}
