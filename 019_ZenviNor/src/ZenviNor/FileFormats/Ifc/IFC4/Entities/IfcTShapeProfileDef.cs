using ZenviNor.FileFormats.Ifc.IFC4.Collections;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.Abstract;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.EntityBase;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Types.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Utils;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTShapeProfileDef : IfcParameterizedProfileDef, ITShapeProfileGeometry
	{
		private IfcPositiveLengthMeasure depth;

		private IfcPositiveLengthMeasure flangeWidth;

		private IfcPositiveLengthMeasure webThickness;

		private IfcPositiveLengthMeasure flangeThickness;

		private IfcNonNegativeLengthMeasure filletRadius;

		private IfcNonNegativeLengthMeasure flangeEdgeRadius;

		private IfcNonNegativeLengthMeasure webEdgeRadius;

		private IfcPlaneAngleMeasure webSlope;

		private IfcPlaneAngleMeasure flangeSlope;

		double ITShapeProfileGeometry.GetDepth()
		{
			return Depth.Value.Value;
		}

		double ITShapeProfileGeometry.GetFlangeWidth()
		{
			return FlangeWidth.Value.Value;
		}

		double ITShapeProfileGeometry.GetWebThickness()
		{
			return WebThickness.Value.Value;
		}

		double ITShapeProfileGeometry.GetFlangeThickness()
		{
			return FlangeThickness.Value.Value;
		}

		double ITShapeProfileGeometry.GetFilletRadius()
		{
			if (FilletRadius != null)
			{
				return FilletRadius.Value.Value;
			}
			return 0.0;
		}

		double ITShapeProfileGeometry.GetFlangeEdgeRadius()
		{
			if (FlangeEdgeRadius != null)
			{
				return FlangeEdgeRadius.Value.Value;
			}
			return 0.0;
		}

		double ITShapeProfileGeometry.GetWebEdgeRadius()
		{
			if (WebEdgeRadius != null)
			{
				return WebEdgeRadius.Value.Value;
			}
			return 0.0;
		}

		double ITShapeProfileGeometry.GetFlangeSlope()
		{
			if (FlangeSlope != null)
			{
				return FlangeSlope.Value;
			}
			return 0.0;
		}

		double ITShapeProfileGeometry.GetWebSlope()
		{
			if (WebSlope != null)
			{
				return WebSlope.Value;
			}
			return 0.0;
		}

		[IfcProperty]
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

		[IfcProperty]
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

		[IfcProperty]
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

		[IfcProperty]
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

		[IfcProperty]
		public IfcNonNegativeLengthMeasure FilletRadius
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

		[IfcProperty]
		public IfcNonNegativeLengthMeasure FlangeEdgeRadius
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

		[IfcProperty]
		public IfcNonNegativeLengthMeasure WebEdgeRadius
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

		[IfcProperty]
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

		[IfcProperty]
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
	}
}
