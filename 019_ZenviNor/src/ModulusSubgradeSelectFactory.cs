/// <summary>
/// Returns a new IFC4 modulus of subgrade reaction select type on each call.
/// </summary>
internal sealed class ModulusSubgradeSelectFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcModulusOfSubgradeReactionSelect4();
    }
}
