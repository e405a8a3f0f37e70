using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRectangleHollowProfileDef4X3 : IfcRectangleProfileDef4X3
	{
		private IfcPositiveLengthMeasure4X3 wallThickness;
		private IfcNonNegativeLengthMeasure4X3 innerFilletRadius;
		private IfcNonNegativeLengthMeasure4X3 outerFilletRadius;
		[EntityAttribute] public IfcPositiveLengthMeasure4X3 WallThickness { get { return wallThickness; } set { wallThickness = value; } }
		[EntityAttribute] public IfcNonNegativeLengthMeasure4X3 InnerFilletRadius { get { return innerFilletRadius; } set { innerFilletRadius = value; } }
		[EntityAttribute] public IfcNonNegativeLengthMeasure4X3 OuterFilletRadius { get { return outerFilletRadius; } set { outerFilletRadius = value; } }
	}
}
