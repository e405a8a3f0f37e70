using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Creates IFC4X3 modulus of elasticity measure values.
/// </summary>
internal sealed class ModulusOfElasticityTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcModulusOfElasticityMeasure4X3();
	}
}
