using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Factory that supplies a fresh IfcRelVoidsElement2X3 entity on every call.
/// </summary>
internal sealed class IfcRelVoidsElementFactory : IEntityProvider2
{
    /// <summary>
    /// Creates an instance of the object.<para />
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcRelVoidsElement2X3();
    }
}
