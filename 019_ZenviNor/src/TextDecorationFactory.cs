/*
 * Supplies a new IfcTextDecoration4, typed as IIfcType, on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

internal sealed class TextDecorationFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return (IIfcType)(new IfcTextDecoration4());
    }
}
