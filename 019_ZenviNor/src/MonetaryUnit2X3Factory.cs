/*
 * Returns a new IFC2X3 monetary unit entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class MonetaryUnit2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMonetaryUnit2X3();
    }
}
