/*
 * Supplies a new IfcLinearStiffnessMeasure4 type instance on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
internal sealed class LinearStiffnessMeasure4Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcLinearStiffnessMeasure4();
    }
}
