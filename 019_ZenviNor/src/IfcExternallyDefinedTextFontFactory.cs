/// <summary>
/// Returns a new IFC2X3 externally defined text font entity on each call.
/// </summary>
internal sealed class IfcExternallyDefinedTextFontFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcExternallyDefinedTextFont2X3();
    }
}
