/*
 * Returns a new IfcPresentableText4X3 value on every GetIfcType call and keeps no state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcPresentableText4X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcPresentableText4X3();
    }
}
