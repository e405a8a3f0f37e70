using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// The <code>IfcReinforcingBarType</code> defines a set of type properties of a reinforcing bar, that are common for a number of reinforcing bar occurrences. <code>IfcReinforcingBarType</code> itself may also occur without any occurrence bound, as a measure to publish the product specification of the available reinforcing bar.
	/// 
	/// Example: A reinforcing bar of a certain grade, type and diameter is offered by a steel fabricator for import.
	/// 
	/// The reinforcing bar type may be loaded with a shape representation that in accordance to the settings of the geometric representation context may be either:
	/// - a 2D two dimensional curve,
	/// - or a 3D three dimensional curve.
	/// 
	/// The geometric representation context identifier brings along a subtype identifier with the following purpose:
	/// - the subcontext identifier <code>Reference</code> gives access to the 2D or 3D curve geometric representation item - the curve being defined in the profile definition.
	/// 
	/// In case of bars with special bending shapes - in accordance to the description given by codes such as AS/ NZS ISO 3766:2003 - it may carry alternatively:
	/// - the subcontext identifier <code>SectionAxis</code>, gives access to the 3D geometric representation item - the directrix (of the IfcSectionedSpine), being defined in the definition of a circular bending bar shape.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcReinforcingBarType : IfcReinforcingElementType
	{
		private IfcReinforcingBarTypeEnum? predefinedType;
		private IfcPositiveLengthMeasure nominalDiameter;
		private IfcAreaMeasure crossSectionArea;
		private IfcPositiveLengthMeasure barLength;
		private IfcReinforcingBarSurfaceEnum? barSurface;
		private IfcLabel bendingShapeCode;
		private IfcCollection<IfcBendingParameterSelect> bendingParameters;
		/// <summary>
		/// Identifies the predefined type of an element (reinforcing bar type) from which the type required may be set.
		/// </summary>
		[IfcProperty]
		public IfcReinforcingBarTypeEnum? PredefinedType { get => predefinedType; set => predefinedType = value; }
		/// <summary>
		/// The nominal diameter of the type of bar.
		/// </summary>
		[IfcProperty]
		public IfcPositiveLengthMeasure NominalDiameter { get => nominalDiameter; set => nominalDiameter = value; }
		/// <summary>
		/// Cross sectional area of the bar.
		/// </summary>
		[IfcProperty]
		public IfcAreaMeasure CrossSectionArea { get => crossSectionArea; set => crossSectionArea = value; }
		/// <summary>
		/// Specified load carrying length of the bar.
		/// </summary>
		[IfcProperty]
		public IfcPositiveLengthMeasure BarLength { get => barLength; set => barLength = value; }
		/// <summary>
		/// Surface pattern of the bar.
		/// </summary>
		[IfcProperty]
		public IfcReinforcingBarSurfaceEnum? BarSurface { get => barSurface; set => barSurface = value; }
		/// <summary>
		/// Classification code which represents the shape and dimensions of the bar.
		/// </summary>
		[IfcProperty]
		public IfcLabel BendingShapeCode { get => bendingShapeCode; set => bendingShapeCode = value; }
		/// <summary>
		/// Attributes as required for for the description of the shape and parameter of the bend.
		/// </summary>
		[IfcProperty]
		[CollectionItemType(ItemType = typeof(IfcBendingParameterSelect))]
		public IfcCollection<IfcBendingParameterSelect> BendingParameters { get => bendingParameters; set => bendingParameters = value; }
	}
}
