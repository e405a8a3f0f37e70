/// <summary>
/// Creates a new IFC4X3 IfcActorSelect type instance on each GetIfcType call.
/// </summary>
internal sealed class ActorSelectFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcActorSelect4X3();
    }
}
