/*
 * Supplies a new IfcDescriptiveMeasure4X3 instance each time an IFC type is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

#pragma warning disable CS1591
internal sealed class DescriptiveMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcDescriptiveMeasure4X3();
    }
}
#pragma warning restore CS1591
