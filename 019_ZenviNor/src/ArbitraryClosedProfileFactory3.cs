/*
 * Supplies a new IfcArbitraryClosedProfileDef4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ArbitraryClosedProfileFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcArbitraryClosedProfileDef4();
    }
}
