/// <summary>
/// Creates a new IFC4X3 arbitrary closed profile definition entity on every call.
/// </summary>
internal sealed class ArbitraryClosedProfileFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcArbitraryClosedProfileDef4X3();
}
