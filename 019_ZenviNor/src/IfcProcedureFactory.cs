/*
 * Builds a new IfcProcedure2X3 entity from the IFC2X3 entity set on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcProcedureFactory : IEntityProvider2
{
    #region IEntityProvider2 Members

    public IIfcEntity GetEntity()
    {
        return new IfcProcedure2X3();
    }
    #endregion
}
