/*
 * Factory that returns a new IFC4x3 simple property template entity on every call, through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3SimplePropertyTemplateFactory : IEntityProvider2
{
    /// <summary>
    /// Object factory for IfcSimplePropertyTemplate
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcSimplePropertyTemplate4X3();
    }
}
