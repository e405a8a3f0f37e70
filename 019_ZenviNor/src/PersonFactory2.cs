/// <summary>
/// Creates an empty IFC4 person entity.
/// </summary>
internal sealed class PersonFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPerson4();
    }
}
