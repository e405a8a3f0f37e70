/// <summary>
/// Returns a new IFC2X3 IfcPreDefinedTerminatorSymbol entity from each GetEntity call.
/// </summary>
internal sealed class PreDefinedTerminatorSymbolFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPreDefinedTerminatorSymbol2X3();
    }
}
