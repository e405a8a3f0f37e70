/// <summary>
/// Type provider whose GetIfcType returns a new IFC4X3 geometric set select each call.
/// </summary>
internal sealed class GeometricSetSelectFactory2 : IIfcTypeProvider
{
    /// <summary>
    /// Provides create method.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcGeometricSetSelect4X3();
    }
}
