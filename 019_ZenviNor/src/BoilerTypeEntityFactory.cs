/*
 * Returns a new IFC4X3 IfcBoilerType4X3 entity on every GetEntity call, with nothing cached.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class BoilerTypeEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		IIfcEntity result = new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcBoilerType4X3();
		return result;
	}
}
