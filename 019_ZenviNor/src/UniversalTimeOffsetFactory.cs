/*
 * Creates a new IFC2X3 coordinated universal time offset entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class UniversalTimeOffsetFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCoordinatedUniversalTimeOffset2X3();
	}
}
