/*
 * Returns a new IfcOpeningElement4 entity on every GetEntity call and keeps no state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcOpeningElement4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcOpeningElement4();
    }
}
