using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// The IfcGeneralProfileProperties defines a set of general properties which are common to all types of profiles. 
	/// The properties provided by this class are applicable for all types of profiles.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>
	/// Predefined Property Set: Each of the properties of this Property Set may be mapped to an attribute of the IfcProfileDef. If the mapping is established, then the computation of all mapped property values should take place from the IfcProfileDef. Only properties which have a related IfcPhysicalQuantity can be computed; for more details see IfcProfileProperties.
	/// </para>
	/// </remarks>
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeneralProfileProperties2X3 : IfcProfileProperties2X3
	{

		#region Attributes
		/// <summary>
		/// <para>
		/// Specific value that describes the weight per unity of length for the profile. It has mass / length unit such as kPa or N/M2 (“mass/ length“; “kilogram per meter”; "kg/m“).
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Specific value that describes the weight per unity of length for the profile. It has mass / length unit such as kPa or N/M2 (“mass/ length“; “kilogram per meter”; "kg/m“).
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcMassPerLengthMeasure2X3 PhysicalWeight
		{
			get
			{
				return this.physicalWeight;
			}

			set
			{
				this.physicalWeight = value;
			}
		}
		/// <summary>
		/// <para>
		/// Perimeter of the cross profile.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Perimeter of the cross profile.
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcPositiveLengthMeasure2X3 Perimeter
		{
			get
			{
				return this.perimeter;
			}

			set
			{
				this.perimeter = value;
			}
		}
		/// <summary>
		/// <para>
		/// MinimumPlateThickness is the smallest thickness available for an element.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// MinimumPlateThickness is the smallest thickness available for an element.
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcPositiveLengthMeasure2X3 MinimumPlateThickness
		{
			get
			{
				return this.minimumPlateThickness;
			}

			set
			{
				this.minimumPlateThickness = value;
			}
		}
		/// <summary>
		/// <para>
		/// MaximumPlateThickness is the greatest thickness available for an element of one constant thickness, or in case of documentation of profiles or non-constant elements, the maximum thickness of the element.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// MaximumPlateThickness is the greatest thickness available for an element of one constant thickness, or in case of documentation of profiles or non-constant elements, the maximum thickness of the element.
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcPositiveLengthMeasure2X3 MaximumPlateThickness
		{
			get
			{
				return this.maximumPlateThickness;
			}

			set
			{
				this.maximumPlateThickness = value;
			}
		}
		/// <summary>
		/// <para>
		/// Specific value that describes the surface area belonging to the cross section profile.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Specific value that describes the surface area belonging to the cross section profile.
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcAreaMeasure2X3 CrossSectionArea
		{
			get
			{
				return this.crossSectionArea;
			}

			set
			{
				this.crossSectionArea = value;
			}
		}
		#endregion

		private Types.IfcMassPerLengthMeasure2X3 physicalWeight;
		private Types.IfcPositiveLengthMeasure2X3 perimeter;
		private Types.IfcPositiveLengthMeasure2X3 minimumPlateThickness;
		private Types.IfcPositiveLengthMeasure2X3 maximumPlateThickness;
		private Types.IfcAreaMeasure2X3 crossSectionArea;
	}
}
