/*
 * Returns a new IfcStructuralCurveMemberVarying2X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class StructuralCurveMemberVarying2X3Factory : IEntityProvider2
	{
		public IIfcEntity GetEntity()
		{
			return new IfcStructuralCurveMemberVarying2X3();
		}
	}
