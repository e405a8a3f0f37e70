using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Creates new <see cref="IfcBoolean4X3"/> values.
/// </summary>
internal sealed class Boolean4X3Factory : IIfcTypeProvider
{
    /// <summary>
    /// Returns a fresh value on every call; nothing is cached or shared.
    /// </summary>
    public IIfcType GetIfcType()
    {
        return new IfcBoolean4X3();
    }
}
