using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
    /// <para>A set of dimensions exclusively applicable to windows, and defining dimensions and constraints of a window lining.</para>
    /// <para>NOTE: Jambs, as known from the US terminology, are those vertical parts of a window lining that take the surrounding wall thickness.</para>
    /// <para>NOTE: Heads, as known from the US terminology, are those horizontal parts of a window lining that take the surrounding wall thickness.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
    public class IfcWindowLiningProperties4 : IfcPreDefinedPropertySet4
	{
		private IfcPositiveLengthMeasure4 liningDepth;
		private IfcNonNegativeLengthMeasure4 liningThickness;
		private IfcNonNegativeLengthMeasure4 transomThickness;
		private IfcNonNegativeLengthMeasure4 mullionThickness;
		private IfcNormalisedRatioMeasure4 firstTransomOffset;
		private IfcNormalisedRatioMeasure4 secondTransomOffset;
		private IfcNormalisedRatioMeasure4 firstMullionOffset;
		private IfcNormalisedRatioMeasure4 secondMullionOffset;
		private IfcShapeAspect4 shapeAspectStyle;
		private IfcLengthMeasure4 liningOffset;
		private IfcLengthMeasure4 liningToPanelOffsetX;
		private IfcLengthMeasure4 liningToPanelOffsetY;

		[EntityAttribute]
		public IfcPositiveLengthMeasure4 LiningDepth { get => liningDepth; set => liningDepth = value; }
		[EntityAttribute]
		public IfcNonNegativeLengthMeasure4 LiningThickness { get => liningThickness; set => liningThickness = value; }
		[EntityAttribute]
		public IfcNonNegativeLengthMeasure4 TransomThickness { get => transomThickness; set => transomThickness = value; }
		[EntityAttribute]
		public IfcNonNegativeLengthMeasure4 MullionThickness { get => mullionThickness; set => mullionThickness = value; }
		[EntityAttribute]
		public IfcNormalisedRatioMeasure4 FirstTransomOffset { get => firstTransomOffset; set => firstTransomOffset = value; }
		[EntityAttribute]
		public IfcNormalisedRatioMeasure4 SecondTransomOffset { get => secondTransomOffset; set => secondTransomOffset = value; }
		[EntityAttribute]
		public IfcNormalisedRatioMeasure4 FirstMullionOffset { get => firstMullionOffset; set => firstMullionOffset = value; }
		[EntityAttribute]
		public IfcNormalisedRatioMeasure4 SecondMullionOffset { get => secondMullionOffset; set => secondMullionOffset = value; }
		[EntityAttribute]
		public IfcShapeAspect4 ShapeAspectStyle { get => shapeAspectStyle; set => shapeAspectStyle = value; }
		[EntityAttribute]
		public IfcLengthMeasure4 LiningOffset { get => liningOffset; set => liningOffset = value; }
		[EntityAttribute]
		public IfcLengthMeasure4 LiningToPanelOffsetX { get => liningToPanelOffsetX; set => liningToPanelOffsetX = value; }
		[EntityAttribute]
		public IfcLengthMeasure4 LiningToPanelOffsetY { get => liningToPanelOffsetY; set => liningToPanelOffsetY = value; }
	}
}
