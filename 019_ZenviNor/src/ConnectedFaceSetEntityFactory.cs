/*
 * Supplies a new IFC4X3 connected face set entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ConnectedFaceSetEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcConnectedFaceSet4X3();
	}
}
