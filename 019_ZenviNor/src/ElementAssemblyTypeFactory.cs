/// <summary>
/// Entity provider whose GetEntity returns a new IFC4X3 element assembly type each call.
/// </summary>
internal sealed class ElementAssemblyTypeFactory : IEntityProvider2
{
    /// <summary>
    /// Provides create method.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() =>
        new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcElementAssemblyType4X3();
}
