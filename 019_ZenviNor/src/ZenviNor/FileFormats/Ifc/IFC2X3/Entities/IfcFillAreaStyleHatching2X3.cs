using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	///<para>Cross-hatching to be used in the internal area fill for an annotation fill area. The entire area is cross-hatched in one (unidirectional) direction using a line type, the start of each hatch line being positioned according to setting of the <c>IfcFillAreaStyleHatching.PointOfReferenceHatchLine</c> and <c>IfcFillAreaStyleHatching.StartOfNextHatchLine</c> attributes.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcFillAreaStyleHatching2X3 : IfcGeometricRepresentationItem2X3
	{
		private IfcCurveStyle2X3 hatchLineAppearance;
		private IfcHatchLineDistanceSelect2X3 startOfNextHatchLine;
		private IfcCartesianPoint2X3 pointOfReferenceHatchLine;
		private IfcCartesianPoint2X3 patternStart;
		private IfcPlaneAngleMeasure2X3 hatchLineAngle;
		///<summary>
		///<para>HatchLineAppearance (IfcCurveStyle, mandatory) Definition of the line style to be used in the cross-hatching.</para>
		///</summary>
		[EntityAttribute]
		public IfcCurveStyle2X3 HatchLineAppearance
		{
			get
			{
				return this.hatchLineAppearance;
			}
			set
			{
				this.hatchLineAppearance = value;
			}
		}
		///<summary>
		///<para>StartOfNextHatchLine (IfcHatchLineDistanceSelect, mandatory) A single linear size defining the distance between the starting point of each hatch line (i.e. translation of the start of a hatch line in a direction parallel to the hatch). This is an absolute distance.</para>
		///</summary>
		[EntityAttribute]
		public IfcHatchLineDistanceSelect2X3 StartOfNextHatchLine
		{
			get
			{
				return this.startOfNextHatchLine;
			}
			set
			{
				this.startOfNextHatchLine = value;
			}
		}
		///<summary>
		///<para>PointOfReferenceHatchLine (IfcCartesianPoint, optional)  A 2D coordinate expressing a reference point. "PointOfReferenceHatchLine" set to be one of the end points of *one* hatchline in the (infinite) repeated series. Used to define start point of each hatchline in turn (measured in the pattern coordinate system).</para>
		///</summary>
		[EntityAttribute]
		public IfcCartesianPoint2X3 PointOfReferenceHatchLine
		{
			get
			{
				return this.pointOfReferenceHatchLine;
			}
			set
			{
				this.pointOfReferenceHatchLine = value;
			}
		}
		///<summary>
		///<para>PatternStart (IfcCartesianPoint, optional) A 2D coordinate expressing the start location for the repetition of the hatch pattern. Usually set to origin.</para>
		///</summary>
		///<remarks>
		///<para> 
		///If remains unset cross hatching commences at curve extent limit. 
		///</para>
		///</remarks>
		[EntityAttribute]
		public IfcCartesianPoint2X3 PatternStart
		{
			get
			{
				return this.patternStart;
			}
			set
			{
				this.patternStart = value;
			}
		}
		///<summary>
		///<para>HatchLineAngle (IfcPlaneAngleMeasure, mandatory) Angle in the plane of the annotation defining the direction of the hatch line (clockwise format).</para>
		///</summary>
		[EntityAttribute]
		public IfcPlaneAngleMeasure2X3 HatchLineAngle
		{
			get
			{
				return this.hatchLineAngle;
			}
			set
			{
				this.hatchLineAngle = value;
			}
		}
	}
}
