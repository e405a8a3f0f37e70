/*
 * Represents a CAD line entity that holds a position, a direction and a thickness, and writes them
 * as group-code values. WriteBody emits the shared properties first, then one field, the
 * thickness, the three coordinates of each vector and three components from GetSession, and it
 * writes the extended data last.
 */
using SelneNo;

[Tag]
internal sealed class CadLineEntity : ScopeHolderBase, IDocumentNode3, ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    private Vector3D position;
    private Vector3D direction;
    private double thickness;

    /// <summary>
    /// Both vectors are assigned here so WriteBody can read their components even on an entity that
    /// was never given coordinates.
    /// </summary>
    public CadLineEntity()
    {
        this.Position = new Vector3D();
        this.Direction = new Vector3D();
    }

    public Vector3D Position
    {
        get
        {
            var item = this.position;
            return item;
        }
        set
        {
            this.position = value;
        }
    }

    public Vector3D Direction
    {
        get
        {
            var item = this.direction;
            return item;
        }
        set
        {
            this.direction = value;
        }
    }

    public double Thickness
    {
        get
        {
            var item = this.thickness;
            return item;
        }
        set
        {
            this.thickness = value;
        }
    }

    /// <summary>
    /// Fixed to LINE for every instance, whatever geometry is stored.
    /// </summary>
    public override DxfEntityType Mode
    {
        get
        {
            return DxfEntityType.LINE;
        }
    }

    /// <summary>
    /// The order of these calls sets the order of values in the output; every value write passes
    /// AutoCadVersion.NONE and the same trailing 3 and 1.
    /// </summary>
    internal override void WriteBody(DocumentWriter record, StreamContainer container)
    {
        WriteProperties(record, container, string.Empty, false);
        record.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963085), AutoCadVersion.NONE, 3, 1);
        record.WriteValue(container, CadGroupCode.Cad039, Thickness, AutoCadVersion.NONE, 3, 1);

        record.WriteValue(container, CadGroupCode.Cad010, Position.X, AutoCadVersion.NONE, 3, 1);
        record.WriteValue(container, CadGroupCode.Cad020, Position.Y, AutoCadVersion.NONE, 3, 1);
        record.WriteValue(container, CadGroupCode.Cad030, Position.Z, AutoCadVersion.NONE, 3, 1);

        // Direction goes under the 11/21/31 codes, which sit beside the 10/20/30 codes used for
        // Position.
        record.WriteValue(container, CadGroupCode.Cad011, Direction.X, AutoCadVersion.NONE, 3, 1);
        record.WriteValue(container, CadGroupCode.Cad021, Direction.Y, AutoCadVersion.NONE, 3, 1);
        record.WriteValue(container, CadGroupCode.Cad031, Direction.Z, AutoCadVersion.NONE, 3, 1);

        // GetSession is called once per component, so the three values come from three separate
        // calls.
        record.WriteValue(container, CadGroupCode.Cad210, GetSession().X, AutoCadVersion.NONE, 3, 1);
        record.WriteValue(container, CadGroupCode.Cad220, GetSession().Y, AutoCadVersion.NONE, 3, 1);
        record.WriteValue(container, CadGroupCode.Cad230, GetSession().Z, AutoCadVersion.NONE, 3, 1);

        // Extended data follows all of the geometry values.
        record.WriteXdata(container, XdataContainer);
    }
}
