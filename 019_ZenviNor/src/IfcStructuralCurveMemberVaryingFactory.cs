/*
 * Returns a new IFC4 IfcStructuralCurveMemberVarying4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcStructuralCurveMemberVaryingFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralCurveMemberVarying4();
	}
}
