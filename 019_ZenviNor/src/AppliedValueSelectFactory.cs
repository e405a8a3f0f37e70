/*
 * Provides a new IfcAppliedValueSelect2X3 type instance on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class AppliedValueSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAppliedValueSelect2X3();
    }
}
