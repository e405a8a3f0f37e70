/// <summary>
/// Creates a new IFC4 audio-visual appliance type entity on each GetEntity call.
/// </summary>
internal sealed class AudioVisualApplianceTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAudioVisualApplianceType4();
    }
}
