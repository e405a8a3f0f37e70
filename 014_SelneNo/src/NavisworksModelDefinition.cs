[TagAttribute]
internal sealed partial class NavisworksModelDefinition : EntityWithChildren
{
    private Vector3D firstSchema;
    private Vector3D secondSchema;

    /// <summary>
    /// Only the string property goes through ColumnFactory, and only the two vectors, on group
    /// codes 10/20/30 and 11/21/31, are passed to SaveTo, both under one name. The two BoolProperty
    /// values share group code 290 and go through neither call here.
    /// </summary>
    public NavisworksModelDefinition()
    {
        SetStyleRef(ObjectType.ACDBNAVISWORKSMODELDEF);
        abrd = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312961547));
        abre = new BoolProperty(CadGroupCode.Cad290);
        firstSchema = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        firstSchema.SaveTo(StringDecoder.DecodeString(312961547), this);
        secondSchema = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        secondSchema.SaveTo(StringDecoder.DecodeString(312961547), this);
        abrf = new BoolProperty(CadGroupCode.Cad290);
    }

    public StringProperty GetModelReference()
    {
        return this.abrd;
    }

    /// <summary>
    /// Replaces the held property; the column registration made in the constructor is not repeated
    /// for the new value.
    /// </summary>
    public void SetModelReference(StringProperty value)
    {
        abrd = value;
    }

    public BoolProperty GetPrimaryBinding()
    {
        return this.abre;
    }

    public void SetPrimaryBinding(BoolProperty value)
    {
        abre = value;
    }

    public BoolProperty GetSecondaryBinding()
    {
        return this.abrf;
    }

    public void SetSecondaryBinding(BoolProperty value)
    {
        abrf = value;
    }

    /// <summary>
    /// Returns the point bound to group codes 10, 20 and 30.
    /// </summary>
    public Vector3D GetFirstSchema()
    {
        return this.firstSchema;
    }

    public void SetFirstSchema(Vector3D value)
    {
        firstSchema = value;
    }

    public Vector3D GetSecondSchema()
    {
        return this.secondSchema;
    }

    public void SetSecondSchema(Vector3D value)
    {
        secondSchema = value;
    }

    /// <summary>
    /// Double dispatch: the visitor is sent to VisitRecord51 with this entity.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord51(this);
    }
}
