using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcFillAreaStyleHatching4 : IfcGeometricRepresentationItem4
	{
		private IfcCurveStyle4 hatchLineAppearance;

		private IfcHatchLineDistanceSelect4 startOfNextHatchLine;

		private IfcCartesianPoint4 pointOfReferenceHatchLine;

		private IfcCartesianPoint4 patternStart;

		private IfcPlaneAngleMeasure4 hatchLineAngle;

		[EntityAttribute]
		public IfcCurveStyle4 HatchLineAppearance
		{
			get
			{
				return hatchLineAppearance;
			}
			set
			{
				hatchLineAppearance = value;
			}
		}

		[EntityAttribute]
		public IfcHatchLineDistanceSelect4 StartOfNextHatchLine
		{
			get
			{
				return startOfNextHatchLine;
			}
			set
			{
				startOfNextHatchLine = value;
			}
		}

		[EntityAttribute]
		public IfcCartesianPoint4 PointOfReferenceHatchLine
		{
			get
			{
				return pointOfReferenceHatchLine;
			}
			set
			{
				pointOfReferenceHatchLine = value;
			}
		}

		[EntityAttribute]
		public IfcCartesianPoint4 PatternStart
		{
			get
			{
				return patternStart;
			}
			set
			{
				patternStart = value;
			}
		}

		[EntityAttribute]
		public IfcPlaneAngleMeasure4 HatchLineAngle
		{
			get
			{
				return hatchLineAngle;
			}
			set
			{
				hatchLineAngle = value;
			}
		}
	}
}
