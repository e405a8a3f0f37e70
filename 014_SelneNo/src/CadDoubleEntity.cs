/// <summary>
/// Spatial index object holding a double value.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
[Label]
internal sealed partial class CadDoubleEntity : CadEntity8
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CadDoubleEntity"/> class.
    /// </summary>
    public CadDoubleEntity()
    {
        this.SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.SPATIAL_INDEX);
        this.doubleAttribute = (CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040, this, StringTable.GetString(1522674158));
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public double GetValue()
    {
        return this.doubleAttribute.GetValue52();
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetValue(double value)
    {
        this.doubleAttribute.SetValue(value);
    }
}
