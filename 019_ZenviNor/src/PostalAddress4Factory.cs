/*
 * Returns a new IfcPostalAddress4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class PostalAddress4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPostalAddress4();
    }
}
