/*
 * Produces a new IfcIonConcentrationMeasure2X3 value each time GetIfcType is called, exposed
 * through the IIfcTypeProvider interface.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

/// <summary>
/// Creates IfcIonConcentrationMeasure2X3 values.
/// </summary>
internal sealed class IfcIonConcentrationMeasure2X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcIonConcentrationMeasure2X3();
    }
}
