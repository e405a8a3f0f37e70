namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadSingleForceWarping : IfcStructuralLoadSingleForce
	{
		private IfcWarpingMomentMeasure warpingMoment;

		[zkb()]
		public IfcWarpingMomentMeasure WarpingMoment
		{
			get
			{
				return warpingMoment;
			}
			set
			{
				warpingMoment = value;
			}
		}
	}
}
