/// <summary>
/// Returns a new IFC4X3 IfcMemberType entity from each GetEntity call.
/// </summary>
internal sealed class MemberTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMemberType4X3();
    }
}
