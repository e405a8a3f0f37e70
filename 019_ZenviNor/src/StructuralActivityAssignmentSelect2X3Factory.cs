/// <summary>
/// Supplies a newly constructed IFC2X3 IfcStructuralActivityAssignmentSelect2X3 type object on each
/// GetIfcType call.
/// </summary>
internal sealed class StructuralActivityAssignmentSelect2X3Factory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcStructuralActivityAssignmentSelect2X3();
    }
}
