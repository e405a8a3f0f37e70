/// <summary>
/// Supplies a new, empty IFC 4x3 circle profile definition entity on each GetEntity call.
/// </summary>
internal sealed class CircleProfileDefFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCircleProfileDef4X3();
    }
}
