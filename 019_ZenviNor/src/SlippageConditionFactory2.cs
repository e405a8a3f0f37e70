/// <summary>
/// Creates a new IFC2X3 slippage connection condition entity on each call.
/// </summary>
internal sealed class SlippageConditionFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSlippageConnectionCondition2X3();
    }
}
