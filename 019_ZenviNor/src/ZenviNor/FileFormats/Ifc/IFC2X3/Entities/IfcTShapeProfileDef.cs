using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using ZenviNor.FileFormats.IFC.IFC2X3;
	using ZenviNor;
	using ZenviNor.FileFormats.Ifc;
	using ZenviNor.FileFormats.Ifc.IFC2X3;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;

	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTShapeProfileDef : IfcParameterizedProfileDef, IIfcTShapeProfileDef
	{
		private IfcPositiveLengthMeasure depth;
		private IfcPositiveLengthMeasure flangeWidth;
		private IfcPositiveLengthMeasure webThickness;
		private IfcPositiveLengthMeasure flangeThickness;
		private IfcPositiveLengthMeasure filletRadius;
		private IfcPositiveLengthMeasure flangeEdgeRadius;
		private IfcPositiveLengthMeasure webEdgeRadius;
		private IfcPlaneAngleMeasure webSlope;
		private IfcPlaneAngleMeasure flangeSlope;
		private IfcPositiveLengthMeasure centreOfGravityInY;
		double IIfcTShapeProfileDef.GetDepth()
		{
			return this.Depth.Value.Value;
		}

		double IIfcTShapeProfileDef.GetFlangeWidth()
		{
			return this.FlangeWidth.Value.Value;
		}

		double IIfcTShapeProfileDef.GetWebThickness()
		{
			return this.WebThickness.Value.Value;
		}

		double IIfcTShapeProfileDef.GetFlangeThickness()
		{
			return this.FlangeThickness.Value.Value;
		}

		double IIfcTShapeProfileDef.GetFilletRadius()
		{
			if (this.FilletRadius != null)
			{
				return this.FilletRadius.Value.Value;
			}

			return 0;
		}

		double IIfcTShapeProfileDef.GetFlangeEdgeRadius()
		{
			if (this.FlangeEdgeRadius != null)
			{
				return this.FlangeEdgeRadius.Value.Value;
			}

			return 0;
		}

		double IIfcTShapeProfileDef.GetWebEdgeRadius()
		{
			if (this.WebEdgeRadius != null)
			{
				return this.WebEdgeRadius.Value.Value;
			}

			return 0;
		}

		double IIfcTShapeProfileDef.GetFlangeSlope()
		{
			if (this.FlangeSlope != null)
			{
				return this.FlangeSlope.Value;
			}

			return 0;
		}

		double IIfcTShapeProfileDef.GetWebSlope()
		{
			if (this.WebSlope != null)
			{
				return this.WebSlope.Value;
			}

			return 0;
		}

		[CustomAttribute]
		public IfcPositiveLengthMeasure Depth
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
		[CustomAttribute]
		public IfcPositiveLengthMeasure FlangeWidth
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
		[CustomAttribute]
		public IfcPositiveLengthMeasure WebThickness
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
		[CustomAttribute]
		public IfcPositiveLengthMeasure FlangeThickness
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
		[CustomAttribute]
		public IfcPositiveLengthMeasure FilletRadius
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
		[CustomAttribute]
		public IfcPositiveLengthMeasure FlangeEdgeRadius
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
		[CustomAttribute]
		public IfcPositiveLengthMeasure WebEdgeRadius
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
		[CustomAttribute]
		public IfcPlaneAngleMeasure WebSlope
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
		[CustomAttribute]
		public IfcPlaneAngleMeasure FlangeSlope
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
		[CustomAttribute]
		public IfcPositiveLengthMeasure CentreOfGravityInY
		{
			get
			{
				return centreOfGravityInY;
			}
			set
			{
				centreOfGravityInY = value;
			}
		}
	} // IfcTShapeProfileDef
}
