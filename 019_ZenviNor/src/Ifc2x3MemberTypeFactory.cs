/// <summary>
/// Returns a new IfcMemberType2X3 entity on every GetEntity call.
/// </summary>
internal sealed class Ifc2x3MemberTypeFactory : IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMemberType2X3();
    }
}
