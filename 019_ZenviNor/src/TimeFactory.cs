/*
 * Creates a fresh IfcTime4 value each time one is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#nullable disable
internal sealed class TimeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() => new IfcTime4();
}
