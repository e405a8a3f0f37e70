/// <summary>
/// Builds a new IFC2X3 IfcExternallyDefinedHatchStyle entity every time GetEntity is called.
/// </summary>
internal sealed class ExternallyDefinedHatchStyleFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcExternallyDefinedHatchStyle2X3();
    }
}
