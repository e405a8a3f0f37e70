/*
 * Supplies a new IFC4X3 structural load case entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class StructuralLoadCaseFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralLoadCase4X3();
    }
}
