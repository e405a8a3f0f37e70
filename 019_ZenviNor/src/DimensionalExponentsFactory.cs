/// <summary>
/// Creates a new IFC2X3 dimensional exponents entity on every call.
/// </summary>
internal sealed class DimensionalExponentsFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDimensionalExponents2X3();
}
