using ZenviNor.FileFormats.Ifc;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Implementation of the L Shape Profile Definition (IfcLShapeProfileDef) entity
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
    public class IfcLShapeProfileDef4 : IfcParameterizedProfileDef4, IPlanarSpan, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
	{
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 @depth_9111;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 @width2_9112;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 @thickness_9113;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 @filletRadius_9114;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 @edgeRadius_9115;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure4 @legSlope_9116;

		double IPlanarSpan.GetStartX() => Depth.Value.Value;

		double IPlanarSpan.GetStartY()
		{
			return EdgeRadius == null ? 0.0 : EdgeRadius.Value.Value;
		}

		double IPlanarSpan.GetEndX()
		{
			return FilletRadius == null ? 0.0 : FilletRadius.Value.Value;
		}

		double IPlanarSpan.GetEndY() => Thickness.Value.Value;

		double IPlanarSpan.GetRadius() => Width == null ? Depth.Value.Value : Width.Value.Value;

		/// <summary>
		/// Attribute Depth from IfcLShapeProfileDef entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 Depth
		{
			
			get
			{
				return this.@depth_9111; }
			set { this.@depth_9111 = value; }
		}
		
		/// <summary>
		/// Attribute Width from IfcLShapeProfileDef entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 Width
		{
			
			get
			{
				return this.@width2_9112; }
			set { this.@width2_9112 = value; }
		}
		
		/// <summary>
		/// Attribute Thickness from IfcLShapeProfileDef entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 Thickness
		{
			
			get
			{
				return this.@thickness_9113; }
			set { this.@thickness_9113 = value; }
		}
		
		/// <summary>
		/// Attribute FilletRadius from IfcLShapeProfileDef entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 FilletRadius
		{
			
			get
			{
				return this.@filletRadius_9114; }
			set { this.@filletRadius_9114 = value; }
		}
		
		/// <summary>
		/// Attribute EdgeRadius from IfcLShapeProfileDef entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 EdgeRadius
		{
			
			get
			{
				return this.@edgeRadius_9115; }
			set { this.@edgeRadius_9115 = value; }
		}
		
		/// <summary>
		/// Attribute LegSlope from IfcLShapeProfileDef entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure4 LegSlope
		{
			
			get
			{
				return this.@legSlope_9116; }
			set { this.@legSlope_9116 = value; }
		}
	}
}
