/*
 * Supplies a new IFC2X3 space program entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class SpaceProgramFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSpaceProgram2X3();
	}
}
