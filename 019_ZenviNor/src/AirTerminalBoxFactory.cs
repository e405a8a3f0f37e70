/// <summary>
/// Returns a new IFC4 air terminal box entity on every GetEntity call.
/// </summary>
internal sealed class AirTerminalBoxFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAirTerminalBox4();
    }
};
