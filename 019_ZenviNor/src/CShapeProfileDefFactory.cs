/*
 * Creates a new IfcCShapeProfileDef2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class CShapeProfileDefFactory : IEntityProvider2
{
	public IIfcEntity GetEntity() { return new IfcCShapeProfileDef2X3(); }
}
