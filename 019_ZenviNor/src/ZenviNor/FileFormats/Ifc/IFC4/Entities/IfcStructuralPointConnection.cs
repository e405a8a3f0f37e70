namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralPointConnection : IfcStructuralConnection
	{
		private IfcAxis2Placement3D conditionCoordinateSystem;

		[zkb()]
		public IfcAxis2Placement3D ConditionCoordinateSystem
		{
			get
			{
				return conditionCoordinateSystem;
			}
			set
			{
				conditionCoordinateSystem = value;
			}
		}
	}
}
