/// <summary>
/// Creates a fresh IfcLogical4X3 type value from the IFC4X3 type set on every call.
/// </summary>
internal sealed class LogicalFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLogical4X3();
    }
}
