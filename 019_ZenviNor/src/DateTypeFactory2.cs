using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Each call yields a fresh IFC4X3 date type value.
/// </summary>
internal sealed class DateTypeFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcDate4X3();
    }
}
