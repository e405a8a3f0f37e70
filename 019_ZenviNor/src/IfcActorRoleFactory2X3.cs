/*
 * Returns a fresh IfcActorRole2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcActorRoleFactory2X3 : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new IfcActorRole2X3();
	}
}
