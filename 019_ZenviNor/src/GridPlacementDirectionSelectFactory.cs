using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Each call yields a fresh IFC4X3 grid placement direction select value.
/// </summary>
internal sealed class GridPlacementDirectionSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcGridPlacementDirectionSelect4X3();
    }
}
