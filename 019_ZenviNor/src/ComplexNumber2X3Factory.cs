/// <summary>
/// Creates a new IFC2X3 IfcComplexNumber2X3 type instance on every call.
/// </summary>
internal sealed class ComplexNumber2X3Factory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcComplexNumber2X3();
    }
}
