using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>The IfcTShapeProfileDef defines a tee shaped profile.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcTShapeProfileDef4 : IfcParameterizedProfileDef4, IBoundingVolume, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
	{
		private IfcPositiveLengthMeasure4 depth;
		private IfcPositiveLengthMeasure4 flangeWidth;
		private IfcPositiveLengthMeasure4 webThickness;
		private IfcPositiveLengthMeasure4 flangeThickness;
		private IfcNonNegativeLengthMeasure4 filletRadius;
		private IfcNonNegativeLengthMeasure4 flangeEdgeRadius;
		private IfcNonNegativeLengthMeasure4 webEdgeRadius;
		private IfcPlaneAngleMeasure4 webSlope;
		private IfcPlaneAngleMeasure4 flangeSlope;
		double IBoundingVolume.GetMinX()
		{
			return Depth.Value.Value;
		}
		double IBoundingVolume.GetMaxX()
		{
			return FlangeWidth.Value.Value;
		}
		double IBoundingVolume.GetMinY()
		{
			return WebThickness.Value.Value;
		}
		double IBoundingVolume.GetMaxY()
		{
			return FlangeThickness.Value.Value;
		}
		double IBoundingVolume.GetMinZ()
		{
			if (FilletRadius == null)
			{
				return 0d;
			}
			return FilletRadius.Value.Value;
		}
		double IBoundingVolume.GetMaxZ()
		{
			if (FlangeEdgeRadius == null)
			{
				return 0d;
			}
			return FlangeEdgeRadius.Value.Value;
		}
		double IBoundingVolume.GetWidth()
		{
			if (WebEdgeRadius == null)
			{
				return 0d;
			}
			return WebEdgeRadius.Value.Value;
		}
		double IBoundingVolume.GetHeight()
		{
			if (FlangeSlope == null)
			{
				return 0d;
			}
			return FlangeSlope.Value;
		}
		double IBoundingVolume.GetDepth()
		{
			if (WebSlope == null)
			{
				return 0d;
			}
			return WebSlope.Value;
		}
		///<summary>
		///<para>Total depth of the cross-section measured along the y-axis of the associated profile position coordinate system.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcPositiveLengthMeasure4 Depth
		{
			get
			{
				return depth;
			}
			set
			{
				depth = value;
			}
		}
		///<summary>
		///<para>Width of the flange, measured parallel to the x-axis of the associated profile position coordinate system.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcPositiveLengthMeasure4 FlangeWidth
		{
			get
			{
				return flangeWidth;
			}
			set
			{
				flangeWidth = value;
			}
		}
		///<summary>
		///<para>Thickness of the web, measured parallel to the x-axis of the associated profile position coordinate system at the level of the centerline of the profile.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcPositiveLengthMeasure4 WebThickness
		{
			get
			{
				return webThickness;
			}
			set
			{
				webThickness = value;
			}
		}
		///<summary>
		///<para>Thickness of flange, measured parallel to the y-axis of the associated profile position coordinate system.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcPositiveLengthMeasure4 FlangeThickness
		{
			get
			{
				return flangeThickness;
			}
			set
			{
				flangeThickness = value;
			}
		}
		///<summary>
		///<para>Radius of circular arc used to join flange and web. If not given, the joint is a sharp corner.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcNonNegativeLengthMeasure4 FilletRadius
		{
			get
			{
				return filletRadius;
			}
			set
			{
				filletRadius = value;
			}
		}
		///<summary>
		///<para>Radius of circular chamfer at the flange edges. If not given, the joint is a sharp corner.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcNonNegativeLengthMeasure4 FlangeEdgeRadius
		{
			get
			{
				return flangeEdgeRadius;
			}
			set
			{
				flangeEdgeRadius = value;
			}
		}
		///<summary>
		///<para>Radius of circular chamfer at the tips of the web. If not given, the web tip edges are sharp corners.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcNonNegativeLengthMeasure4 WebEdgeRadius
		{
			get
			{
				return webEdgeRadius;
			}
			set
			{
				webEdgeRadius = value;
			}
		}
		///<summary>
		///<para>Angle from the horizontal to the web (for left flanges 90 degree). The positive sense of measure is counterclockwise. Slopes less than 90 degree usually occur for rails in Frontal view.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcPlaneAngleMeasure4 WebSlope
		{
			get
			{
				return webSlope;
			}
			set
			{
				webSlope = value;
			}
		}
		///<summary>
		///<para>Angle of the flange (for left flanges 0 degree) The positive sense of measure is counterclockwise. Slopes less than 90 degree usually occur for rails in Frontal view.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcPlaneAngleMeasure4 FlangeSlope
		{
			get
			{
				return flangeSlope;
			}
			set
			{
				flangeSlope = value;
			}
		}
	}
}
