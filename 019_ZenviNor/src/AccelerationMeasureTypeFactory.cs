/*
 * Supplies a new IFC4X3 acceleration measure instance on every GetIfcType call, typed as IIfcType.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class AccelerationMeasureTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return (IIfcType)new IfcAccelerationMeasure4X3();
    }
}
