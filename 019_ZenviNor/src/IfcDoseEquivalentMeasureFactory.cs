using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

/// <summary>
/// The dose equivalent measure<para />
/// </summary>
internal sealed class IfcDoseEquivalentMeasureFactory : IIfcTypeProvider
{
    /// <summary>
    /// Creates an instance of the object.<para />
    /// </summary>
    public IIfcType GetIfcType()
    {
        // A new instance is returned on each call, so callers never share state between values.
        return new IfcDoseEquivalentMeasure2X3();
    }
}
