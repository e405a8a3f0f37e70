/*
 * Creates a fresh IfcGeometricSetSelect2X3 value each time one is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

#nullable disable
internal sealed class GeometricSetSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() => new IfcGeometricSetSelect2X3();
}
