/*
 * Supplies a new IfcStructuralLoadSingleDisplacementDistortion4 entity every time GetEntity is
 * called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class StructuralLoadSingleDisplacementDistortion4Factory : IEntityProvider2
	{
		public IIfcEntity GetEntity()
		{
			return new IfcStructuralLoadSingleDisplacementDistortion4();
		}
	}
