using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Represents ImageDefinitionReactor object properties
/// </summary>
[Label]
internal sealed partial class ImageDefReactor : CadEntity8
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ImageDefReactor"/> class.
    /// </summary>
    public ImageDefReactor()
    {
        SetObjectType(CadConsts.CadObjectTypeName.IMAGEDEF_REACTOR);
        // Both attributes are created here with empty defaults, so the accessors can use them at
        // once.
        ownerHandle = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad330, this, string.Empty);
        version = (CadInt32EntityProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad090, this, string.Empty);
    }

    #region DXF Properties

    /// <summary>
    /// Gets the ImageDefinition handle.
    /// </summary>
    public string GetOwnerHandle()
    {
        return this.ownerHandle.GetValue52();
    }

    /// <summary>
    /// Sets the ImageDefinition handle.
    /// </summary>
    public void SetOwnerHandle(string value)
    {
        this.ownerHandle.SetValue(value);
    }

    public int GetVersion()
    {
        return this.version.GetValue52();
    }

    public void SetVersion(int value)
    {
        this.version.SetValue(value);
    }

    #endregion
}
