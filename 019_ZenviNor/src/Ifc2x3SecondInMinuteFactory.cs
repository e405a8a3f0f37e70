/*
 * Creates a new IFC2X3 second-in-minute type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class Ifc2x3SecondInMinuteFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcSecondInMinute2X3();
    }
}
