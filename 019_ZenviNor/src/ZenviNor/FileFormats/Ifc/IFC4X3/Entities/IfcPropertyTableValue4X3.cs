using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcPropertyTableValue4X3 : IfcSimpleProperty4X3
	{
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcValue4X3))]
		public IfcCollection<IfcValue4X3> DefiningValues { get; set; }

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcValue4X3))]
		public IfcCollection<IfcValue4X3> DefinedValues { get; set; }

		[EntityAttribute]
		public IfcText4X3 Expression { get; set; }

		[EntityAttribute]
		public IfcUnit4X3 DefiningUnit { get; set; }

		[EntityAttribute]
		public IfcUnit4X3 DefinedUnit { get; set; }

		[EntityAttribute]
		public IfcCurveInterpolationEnum4X3? CurveInterpolation { get; set; }
	}
}
