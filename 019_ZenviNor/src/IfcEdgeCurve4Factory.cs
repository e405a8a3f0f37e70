using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates instances of IfcEdgeCurve.
/// </summary>
internal sealed class IfcEdgeCurve4Factory : IEntityProvider2
{
    /// <summary>
    /// Initiate new instance of the type which is constructed by this constructor.
    /// </summary>
    /// <returns>Returns a new instance of the provided type.</returns>
    public IIfcEntity GetEntity()
    {
        return new IfcEdgeCurve4();
    }
}
