/*
 * Creates a new IfcSizeSelect4 type value each time the type provider is asked for one.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#nullable enable

internal sealed class SizeSelectTypeFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType() => new IfcSizeSelect4();
}
