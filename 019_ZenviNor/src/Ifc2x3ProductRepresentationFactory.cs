/*
 * Returns a new IFC2X3 product representation entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2x3ProductRepresentationFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcProductRepresentation2X3();
	}
}
