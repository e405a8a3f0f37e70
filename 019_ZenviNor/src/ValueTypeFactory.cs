using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// The <see cref="T:ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue4X3" /> factory.
/// </summary>
internal sealed class ValueTypeFactory : IIfcTypeProvider
{
    /// <summary>
    /// Returns a new value-type instance on every call.
    /// </summary>
    public IIfcType GetIfcType()
    {
        return new IfcValue4X3();
    }
}
