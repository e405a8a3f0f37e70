/*
 * Supplies a new IfcRotationalStiffnessMeasure4X3 instance each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class RotationalStiffnessFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcRotationalStiffnessMeasure4X3();
    }
}
