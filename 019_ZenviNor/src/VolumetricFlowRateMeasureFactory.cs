using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

/// <summary>
/// Each call yields a fresh IFC2X3 volumetric flow rate measure value.
/// </summary>
internal sealed class VolumetricFlowRateMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcVolumetricFlowRateMeasure2X3();
    }
}
