/// <summary>
/// Supplies a newly constructed IFC2X3 IfcAlarmType2X3 entity each time GetEntity is called.
/// </summary>
internal sealed class AlarmType2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcAlarmType2X3();
    }
}
