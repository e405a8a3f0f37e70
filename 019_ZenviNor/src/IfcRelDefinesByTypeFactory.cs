/*
 * Builds a new IfcRelDefinesByType4 entity from the IFC4 entity set on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcRelDefinesByTypeFactory : IEntityProvider2
{
    #region IEntityProvider2 Members

    public IIfcEntity GetEntity()
    {
        return new IfcRelDefinesByType4();
    }
    #endregion
}
