/// <summary>
/// Supplies a new IFC4X3 shear modulus measure type on each call.
/// </summary>
internal sealed class ShearModulusFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcShearModulusMeasure4X3();
    }
}
