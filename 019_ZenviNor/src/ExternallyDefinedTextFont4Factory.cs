/*
 * Returns a new IFC4 externally defined text font entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ExternallyDefinedTextFont4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcExternallyDefinedTextFont4(); }
}
