using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// A tendon is an individual component of a post-stressed tendon
	/// assembly. The assembly also includes an anchor and, with bonded post-stressed
	/// systems, a ducting and grout [bond].
	/// <para>
	/// HISTORY New entity in IFC Release 2x.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcTendon4 : IfcReinforcingElement4
	{
		private IfcTendonTypeEnum4? predefinedType;
		private IfcPositiveLengthMeasure4 nominalDiameter;
		private IfcAreaMeasure4 crossSectionArea;
		private IfcForceMeasure4 tensionForce;
		private IfcPressureMeasure4 preStress;
		private IfcNormalisedRatioMeasure4 frictionCoefficient;
		private IfcPositiveLengthMeasure4 anchorageSlip;
		private IfcPositiveLengthMeasure4 minCurvatureRadius;

		/// <summary>
		/// The predefined type of tendon is used to discriminate between types.
		/// </summary>
		[EntityAttribute]
		public IfcTendonTypeEnum4? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
		/// <summary>
		/// Diameter of the circle circumscribing the tendon (excluding bonding material).
		/// </summary>
		[EntityAttribute]
		public IfcPositiveLengthMeasure4 NominalDiameter
		{
			get { return this.nominalDiameter; }
			set { this.nominalDiameter = value; }
		}
		/// <summary>
		/// Cross-section area of all wires/strands in the tendon (excluding bonding material).
		/// </summary>
		[EntityAttribute]
		public IfcAreaMeasure4 CrossSectionArea
		{
			get { return this.crossSectionArea; }
			set { this.crossSectionArea = value; }
		}
		/// <summary>
		/// Tension force to be applied in the design of the tendon.
		/// </summary>
		[EntityAttribute]
		public IfcForceMeasure4 TensionForce
		{
			get { return this.tensionForce; }
			set { this.tensionForce = value; }
		}
		/// <summary>
		/// Pre-stress applied to the tendon.
		/// </summary>
		[EntityAttribute]
		public IfcPressureMeasure4 PreStress
		{
			get { return this.preStress; }
			set { this.preStress = value; }
		}
		/// <summary>
		/// Coefficient of friction estimated for the tendon, used to calculate the loss of
		/// pre-stress in the tendon.
		/// </summary>
		[EntityAttribute]
		public IfcNormalisedRatioMeasure4 FrictionCoefficient
		{
			get { return this.frictionCoefficient; }
			set { this.frictionCoefficient = value; }
		}
		/// <summary>
		/// Value estimated for the permitted slip of the wires/strands at the anchorage seating.
		/// </summary>
		[EntityAttribute]
		public IfcPositiveLengthMeasure4 AnchorageSlip
		{
			get { return this.anchorageSlip; }
			set { this.anchorageSlip = value; }
		}
		/// <summary>
		/// Minimum radius of curvature of the tendon path defined for the structural member.
		/// </summary>
		[EntityAttribute]
		public IfcPositiveLengthMeasure4 MinCurvatureRadius
		{
			get { return this.minCurvatureRadius; }
			set { this.minCurvatureRadius = value; }
		}
	} // class IfcTendon4
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
