using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Factory that supplies a fresh IfcUnitAssignment2X3 entity on every call.
/// </summary>
internal sealed class IfcUnitAssignmentFactory : IEntityProvider2
{
    /// <summary>
    /// Creates an instance of the object.<para />
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcUnitAssignment2X3();
    }
}
