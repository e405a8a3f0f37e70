using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Factory that supplies a fresh IfcTypeObject2X3 entity each time it is asked.
/// </summary>
internal sealed class IfcTypeObjectFactory : IEntityProvider2
{
    /// <summary>
    /// Creates an instance of the object.<para />
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcTypeObject2X3();
    }
}
