/*
 * Creates a new IfcPHMeasure2X3 type object on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class PHMeasureTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() { return new IfcPHMeasure2X3(); }
}
