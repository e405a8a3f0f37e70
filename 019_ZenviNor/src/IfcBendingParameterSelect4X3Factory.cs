using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Creates instances of IfcBendingParameterSelect.
/// </summary>
internal sealed class IfcBendingParameterSelect4X3Factory : IIfcTypeProvider
{
    /// <summary>
    /// Initiate new instance of the type which is constructed by this constructor.
    /// </summary>
    /// <returns>Returns a new instance of the provided type.</returns>
    public IIfcType GetIfcType()
    {
        return new IfcBendingParameterSelect4X3();
    }
}
