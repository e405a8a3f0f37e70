/// <summary>
/// Creates a new IFC2X3 positive plane angle measure on every call.
/// </summary>
internal sealed class IfcPositivePlaneAngleFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositivePlaneAngleMeasure2X3();
}
