/// <summary>
/// Creates a new IFC4 standard-case column entity on every call.
/// </summary>
internal sealed class ColumnStandardCaseFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcColumnStandardCase4();
}
