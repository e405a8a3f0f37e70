using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcUShapeProfileDef4 : IfcParameterizedProfileDef4, IBounds, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
	{
		double IBounds.GetMinX() { return this.Depth.Value.Value; }
		double IBounds.GetMinY() { return this.FlangeWidth.Value.Value; }
		double IBounds.GetMaxX() { return this.WebThickness.Value.Value; }
		double IBounds.GetMaxY() { return this.FlangeThickness.Value.Value; }
		double IBounds.GetWidth() { return ((this.FilletRadius != null) ? this.FilletRadius.Value.Value : 0d); }
		double IBounds.GetDepth() { return ((this.FlangeSlope != null) ? this.FlangeSlope.Value : 0d); }
		double IBounds.GetHeight() { return ((this.EdgeRadius != null) ? this.EdgeRadius.Value.Value : 0d); }
		#region Attributes

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 depth;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 Depth { get { return this.depth; } set { this.depth = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 flangeWidth;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 FlangeWidth { get { return this.flangeWidth; } set { this.flangeWidth = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 webThickness;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 WebThickness { get { return this.webThickness; } set { this.webThickness = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 flangeThickness;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 FlangeThickness { get { return this.flangeThickness; } set { this.flangeThickness = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 filletRadius;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 FilletRadius { get { return this.filletRadius; } set { this.filletRadius = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 edgeRadius;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 EdgeRadius { get { return this.edgeRadius; } set { this.edgeRadius = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure4 flangeSlope;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure4 FlangeSlope { get { return this.flangeSlope; } set { this.flangeSlope = value; } }
		#endregion
	}
}
