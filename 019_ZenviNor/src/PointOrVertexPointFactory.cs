/// <summary>
/// Creates a fresh IfcPointOrVertexPoint4 type value from the IFC4 type set on every call.
/// </summary>
internal sealed class PointOrVertexPointFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPointOrVertexPoint4();
    }
}
