/// <summary>
/// Dimension entity holding five 3D points, each tied to a triple of group codes; the constructor
/// registers all five under the same name, and CopyFrom carries them over from another
/// DimensionObject.
/// </summary>
[TagAttribute]
internal sealed class DimensionObject : ImageMetadata2
{
    private Vector3D quinaryField;
    private Vector3D primaryField;
    private Vector3D tertiaryField;
    private Vector3D secondaryField;
    private Vector3D quaternaryField;

    /// <summary>
    /// Each triple follows the DXF pattern of X, Y and Z codes ten apart, such as 15, 25 and 35;
    /// the third point comes from GetOrigin instead of a new triple. All points are registered
    /// before the entity type and bounds are set.
    /// </summary>
    public DimensionObject()
    {
        primaryField = new Vector3D(CadGroupCode.Cad015, CadGroupCode.Cad025, CadGroupCode.Cad035);
        secondaryField = new Vector3D(CadGroupCode.Cad013, CadGroupCode.Cad023, CadGroupCode.Cad033);
        tertiaryField = GetOrigin();
        quaternaryField = new Vector3D(CadGroupCode.Cad014, CadGroupCode.Cad024, CadGroupCode.Cad034);
        quinaryField = new Vector3D(CadGroupCode.Cad016, CadGroupCode.Cad026, CadGroupCode.Cad036);
        primaryField.SaveTo(StringDecoder.DecodeString(312960031), this);
        secondaryField.SaveTo(StringDecoder.DecodeString(312960031), this);
        tertiaryField.SaveTo(StringDecoder.DecodeString(312960031), this);
        quaternaryField.SaveTo(StringDecoder.DecodeString(312960031), this);
        quinaryField.SaveTo(StringDecoder.DecodeString(312960031), this);
        axab(DxfEntityType.DIMENSION);
        SetBounds(MeshQuality.Dimension);
    }

    public Vector3D GetSecondaryField()
    {
        return this.secondaryField;
    }

    public void SetSecondaryField(Vector3D value)
    {
        secondaryField = value;
    }

    public Vector3D GetQuaternaryField()
    {
        return this.quaternaryField;
    }

    public void SetQuaternaryField(Vector3D value)
    {
        quaternaryField = value;
    }

    public Vector3D GetPrimaryField()
    {
        return this.primaryField;
    }

    public void SetPrimaryField(Vector3D value)
    {
        primaryField = value;
    }

    public Vector3D GetQuinaryField()
    {
        return this.quinaryField;
    }

    /// <summary>
    /// Reported as the three-point angular dimension kind, whatever values the points hold.
    /// </summary>
    public override DwgObjectKind2 DwgObjectType
    {
        get
        {
            return DwgObjectKind2.DIMENSION_ANG3PT;
        }
    }

    /// <summary>
    /// Base state is copied first. When source is not a DimensionObject the method stops there;
    /// otherwise all five point fields are assigned from it.
    /// </summary>
    internal override void CopyFrom(DxfObject source)
    {
        DimensionObject local;

        base.CopyFrom(source);
        if (source is DimensionObject)
        {
            local = (DimensionObject)source;
        }
        else
        {
            local = null;
        }

        if (local == null)
        {
            return;
        }

        primaryField = local.primaryField;
        secondaryField = local.secondaryField;
        tertiaryField = local.tertiaryField;
        quaternaryField = local.quaternaryField;
        quinaryField = local.quinaryField;
    }
}
