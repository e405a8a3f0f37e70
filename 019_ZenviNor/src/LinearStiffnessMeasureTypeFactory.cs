using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Factory of IType interface.
/// </summary>
internal sealed class LinearStiffnessMeasureTypeFactory : IIfcTypeProvider
{
    /// <summary>
    /// Each call returns a new IfcLinearStiffnessMeasure4X3 instance; nothing is cached.
    /// </summary>
    public IIfcType GetIfcType()
    {
        return new IfcLinearStiffnessMeasure4X3();
    }
}
