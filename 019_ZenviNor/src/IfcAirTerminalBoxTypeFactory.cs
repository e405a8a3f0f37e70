using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

//
// Summary:
//     Creates the air terminal box type entity of the IFC4 schema
internal sealed class IfcAirTerminalBoxTypeFactory : IEntityProvider2
{
    /// <summary>
    /// Returns a new IFC4 air terminal box type entity on every call.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcAirTerminalBoxType4();
    }
}
