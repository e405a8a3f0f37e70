/// <summary>
/// Entity provider returning a new IFC4X3 IfcLightSourceGoniometric4X3 on every call.
/// </summary>
internal sealed class LightSourceGoniometricFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLightSourceGoniometric4X3();
    }
}
