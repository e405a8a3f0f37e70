/// <summary>
/// Supplies a new IFC2X3 kinematic viscosity measure type on each call.
/// </summary>
internal sealed class KinematicViscosityFactory : IIfcTypeProvider
{
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcKinematicViscosityMeasure2X3();
	}
}
