/*
 * Supplies a fresh IfcDiscreteAccessory4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcDiscreteAccessory4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDiscreteAccessory4();
    }
}
