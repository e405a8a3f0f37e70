/*
 * Creates a new IfcStructuralActivityAssignmentSelect4X3 type value on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class StructuralActivityAssignmentSelectFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcStructuralActivityAssignmentSelect4X3();
    }
}
