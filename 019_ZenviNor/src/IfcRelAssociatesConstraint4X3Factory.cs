using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates instances of IfcRelAssociatesConstraint.
/// </summary>
internal sealed class IfcRelAssociatesConstraint4X3Factory : IEntityProvider2
{
    /// <summary>
    /// Initiate new instance of the type which is constructed by this constructor.
    /// </summary>
    /// <returns>Returns a new instance of the provided type.</returns>
    public IIfcEntity GetEntity()
    {
        return new IfcRelAssociatesConstraint4X3();
    }
}
