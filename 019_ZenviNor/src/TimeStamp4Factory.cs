/*
 * Supplies a new IfcTimeStamp4 type instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class TimeStamp4Factory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcTimeStamp4();
    }
}
