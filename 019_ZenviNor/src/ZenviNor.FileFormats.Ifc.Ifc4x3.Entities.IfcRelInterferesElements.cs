/*
 * Factory that returns a new IFC4x3 rel interferes elements entity on every call, through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3RelInterferesElementsFactory : IEntityProvider2
{
    /// <summary>
    /// Object factory for IfcRelInterferesElements
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcRelInterferesElements4X3();
    }
}
