/*
 * Supplies a new IfcElementAssembly4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ElementAssemblyFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcElementAssembly4X3();
    }
}
