using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

/// <summary>
/// Provider returning a new IFC 2x3 font variant type instance.
/// </summary>
internal sealed class IfcFontVariantFactory : IIfcTypeProvider
{
    #region Methods
    /// <summary>
    /// create as an instance of the class implementing Types.IfcFontVariant2X3
    /// </summary>
    public IIfcType GetIfcType()
    {
        return new IfcFontVariant2X3();
    }
    #endregion
}
