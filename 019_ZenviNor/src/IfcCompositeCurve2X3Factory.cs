using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates instances of IfcCompositeCurve.
/// </summary>
internal sealed class IfcCompositeCurve2X3Factory : IEntityProvider2
{
    /// <summary>
    /// Initiate new instance of the type which is constructed by this constructor.
    /// </summary>
    /// <returns>Returns a new instance of the provided type.</returns>
    public IIfcEntity GetEntity()
    {
        return new IfcCompositeCurve2X3();
    }
}
