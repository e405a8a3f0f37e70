/*
 * Creates a new IfcModulusOfElasticityMeasure4 value on each GetIfcType call; no instance is
 * cached or shared between calls.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Creates IfcModulusOfElasticityMeasure4 values.
/// </summary>
internal sealed class IfcModulusOfElasticityMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcModulusOfElasticityMeasure4();
    }
}
