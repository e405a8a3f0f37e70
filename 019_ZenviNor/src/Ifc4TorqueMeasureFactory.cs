/*
 * Creates a new IFC4 torque measure type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class Ifc4TorqueMeasureFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcTorqueMeasure4();
    }
}
