/*
 * Creates a new IfcYearNumber2X3 type value each time the type provider is asked for one.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

#nullable enable

internal sealed class YearNumberTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() => new IfcYearNumber2X3();
}
