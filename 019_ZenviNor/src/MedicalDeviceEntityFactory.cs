/*
 * Supplies a new IFC4X3 medical device entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class MedicalDeviceEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMedicalDevice4X3();
    }
}
