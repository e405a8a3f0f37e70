/// <summary>
/// Returns a new IfcCalendarDate2X3 entity on every GetEntity call.
/// </summary>
internal sealed class Ifc2x3CalendarDateFactory : IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCalendarDate2X3();
    }
}
