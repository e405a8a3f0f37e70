using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

//
// Summary:
//     Creates the ramp type entity of the IFC4X3 schema
internal sealed class IfcRampTypeFactory : IEntityProvider2
{
    /// <summary>
    /// Returns a new IFC4X3 ramp type entity on every call.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcRampType4X3();
    }
}
