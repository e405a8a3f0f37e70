/// <summary>
/// Returns a new IFC2X3 IfcCsgSelect type instance whenever GetIfcType is invoked.
/// </summary>
internal sealed class CsgSelectTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCsgSelect2X3();
    }
}
