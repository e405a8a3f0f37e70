/// <summary>
/// Creates a new IFC2X3 gas terminal type entity on every call.
/// </summary>
internal sealed class GasTerminalTypeFactory : IEntityProvider2
{
    /// <summary>
    /// Provides create method.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcGasTerminalType2X3();
}
