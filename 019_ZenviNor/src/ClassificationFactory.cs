/*
 * Supplies a new IFC2X3 classification entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ClassificationFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcClassification2X3();
    }
}
