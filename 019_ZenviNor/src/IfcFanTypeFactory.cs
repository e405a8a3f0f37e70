using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Fans are machines that are used to transport,  typically,  quantities of air.<para />
/// </summary>
internal sealed class IfcFanTypeFactory : IEntityProvider2
{
    /// <summary>
    /// Creates an instance of the object.<para />
    /// </summary>
    public IIfcEntity GetEntity()
    {
        // A new instance per call, so each parsed entity gets its own object.
        return new IfcFanType2X3();
    }
}
