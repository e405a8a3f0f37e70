/*
 * Returns a new IfcExternallyDefinedTextFont4X3 entity object every time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ExternalFontFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() {
        return new IfcExternallyDefinedTextFont4X3();
    }
}
