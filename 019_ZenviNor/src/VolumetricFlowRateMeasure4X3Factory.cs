/*
 * Returns a freshly constructed IfcVolumetricFlowRateMeasure4X3 type instance on every GetIfcType
 * call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class VolumetricFlowRateMeasure4X3Factory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcVolumetricFlowRateMeasure4X3();
    }
}
