/*
 * Holds one spatial filter record as a set of group-coded properties and two point vectors, which
 * are created and tied to the record when the object is constructed. The constructor registers
 * most properties as columns through the column factory, and the two vectors save themselves to
 * the record. Getters and setters then hand out or swap each reference. A record visitor reaches
 * the object through Accept.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class SpatialFilter : EntityWithChildren
{
    /// <summary>
    /// Empty after construction. GetItems hands out this same list, so a caller that adds points to
    /// it changes the filter itself.
    /// </summary>
    private List<BindablePoint> items;

    private Vector3D primaryLink;

    private Vector3D secondaryLink;

    public SpatialFilter()
    {
        // The style reference is set to the spatial filter object type before any column is
        // created.
        this.SetStyleRef(ObjectType.SPATIAL_FILTER);
        // Each column below is created for its group code, registered with this record and given
        // the same decoded key. The cast throws InvalidCastException if the factory returns
        // another property type for that code.
        this.filter = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312963541));
        this.items = new List<BindablePoint>();
        // Built from the three group codes 210, 220 and 230, then saved to this record under the
        // same key as the columns.
        this.primaryLink = new Vector3D(CadGroupCode.Cad210, CadGroupCode.Cad220, CadGroupCode.Cad230);
        this.primaryLink.SaveTo(StringDecoder.DecodeString(312963541), this);
        this.secondaryLink = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        this.secondaryLink.SaveTo(StringDecoder.DecodeString(312963541), this);
        this.mode = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312963541));
        this.gain = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, this, StringDecoder.DecodeString(312963541));
        // Unlike the properties around it, the header is created directly and is not registered
        // through the column factory.
        this.header = new DoubleProperty(CadGroupCode.Cad040);
        this.range = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, this, StringDecoder.DecodeString(312963541));
        this.footer = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312963541));
        this.entries = new List<DoubleProperty>();
    }

    public Vector3D GetPrimaryLink()
    {
        return this.primaryLink;
    }

    public void SetPrimaryLink(Vector3D value)
    {
        this.primaryLink = value;
    }

    public ShortProperty GetFilter()
    {
        return this.filter;
    }

    public void SetFilter(ShortProperty value)
    {
        this.filter = value;
    }

    public List<BindablePoint> GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// Replaces the list reference outright, so the list returned earlier by GetItems is no longer
    /// the one held here, and a null value is stored as given.
    /// </summary>
    public void SetItems(List<BindablePoint> value)
    {
        this.items = value;
    }

    public Vector3D GetSecondaryLink()
    {
        return this.secondaryLink;
    }

    public void SetSecondaryLink(Vector3D value)
    {
        this.secondaryLink = value;
    }

    public ShortProperty GetMode()
    {
        return this.mode;
    }

    public void SetMode(ShortProperty value)
    {
        this.mode = value;
    }

    public ShortProperty GetGain()
    {
        return this.gain;
    }

    public void SetGain(ShortProperty value)
    {
        this.gain = value;
    }

    public DoubleProperty GetHeader()
    {
        return this.header;
    }

    public void SetHeader(DoubleProperty value)
    {
        this.header = value;
    }

    public ShortProperty GetRange()
    {
        return this.range;
    }

    public void SetRange(ShortProperty value)
    {
        this.range = value;
    }

    public DoubleProperty GetFooter()
    {
        return this.footer;
    }

    public void SetFooter(DoubleProperty value)
    {
        this.footer = value;
    }

    public List<DoubleProperty> GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(List<DoubleProperty> value)
    {
        this.entries = value;
    }

    /// <summary>
    /// Double dispatch: the visitor's VisitRecord54 receives this filter, so the handling for this
    /// record type lives in the visitor.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord54(this);
    }
}
