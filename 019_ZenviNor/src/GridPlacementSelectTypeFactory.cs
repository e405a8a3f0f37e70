/*
 * Creates a new IfcGridPlacementDirectionSelect4 type value each time the type provider is asked
 * for one.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#nullable enable

internal sealed class GridPlacementSelectTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() => new IfcGridPlacementDirectionSelect4();
}
