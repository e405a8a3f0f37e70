/*
 * Builds a new IfcFurnishingElement4X3 entity from the IFC4X3 entity set on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcFurnishingElementFactory : IEntityProvider2
{
    #region IEntityProvider2 Members
    public IIfcEntity GetEntity()
    {
        return new IfcFurnishingElement4X3();
    }
    #endregion
}
