using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Provider returning a new IFC 4x3 point-or-vertex-point type instance.
/// </summary>
internal sealed class IfcPointOrVertexPointFactory : IIfcTypeProvider
{
    #region Methods
    /// <summary>
    /// create as an instance of the class implementing Types.IfcPointOrVertexPoint4X3
    /// </summary>
    public IIfcType GetIfcType()
    {
        return new IfcPointOrVertexPoint4X3();
    }
    #endregion
}
