/// <summary>
/// Creates a new IFC4 light fixture entity on every GetEntity call.
/// </summary>
internal sealed class LightFixtureFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcLightFixture4();
    }
}
