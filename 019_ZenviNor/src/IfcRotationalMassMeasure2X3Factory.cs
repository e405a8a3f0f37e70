using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

/// <summary>
/// Creates instances of IfcRotationalMassMeasure.
/// </summary>
internal sealed class IfcRotationalMassMeasure2X3Factory : IIfcTypeProvider
{
    /// <summary>
    /// Initiate new instance of the type which is constructed by this constructor.
    /// </summary>
    /// <returns>Returns a new instance of the provided type.</returns>
    public IIfcType GetIfcType()
    {
        return new IfcRotationalMassMeasure2X3();
    }
}
