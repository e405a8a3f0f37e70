/*
 * Returns a new IfcAxis2Placement4 type instance from every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcAxis2Placement4TypeFactory : IIfcTypeProvider
{
    /// <inheritdoc />
    public IIfcType GetIfcType()
    {
        return new IfcAxis2Placement4();
    }
}
