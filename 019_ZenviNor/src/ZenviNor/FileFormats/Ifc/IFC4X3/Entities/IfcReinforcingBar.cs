using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// The <code>IfcReinforcingBar</code> defines the partial length of a reinforcing bar, defined for one instance of the bar in a design.
	/// 
	/// The geometry of an <code>IfcReinforcingBar</code> may be represented by an <code>IfcShapeRepresentation</code> with:
	/// - the context identifier <code>Body</code> and the representation type <code>SweptSolid</code>,
	/// - the context identifier <code>Reference</code> and the representation type <code>Curve2D</code>,
	/// - or the context identifier <code>Reference</code>, the subcontext <code>Axis</code> and the representation type <code>Curve3D</code>.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcReinforcingBar : IfcReinforcingElement
	{
		private IfcPositiveLengthMeasure nominalDiameter;
		private IfcAreaMeasure crossSectionArea;
		private IfcPositiveLengthMeasure barLength;
		private IfcReinforcingBarTypeEnum? predefinedType;
		private IfcReinforcingBarSurfaceEnum? barSurface;
		/// <summary>
		/// The nominal diameter of the bar.
		/// </summary>
		[IfcProperty]
		public IfcPositiveLengthMeasure NominalDiameter { get => nominalDiameter; set => nominalDiameter = value; }
		/// <summary>
		/// The calculated total cross sectional area of the bar(s).
		/// </summary>
		[IfcProperty]
		public IfcAreaMeasure CrossSectionArea { get => crossSectionArea; set => crossSectionArea = value; }
		/// <summary>
		/// The developed length of the shape of the bar.
		/// </summary>
		[IfcProperty]
		public IfcPositiveLengthMeasure BarLength { get => barLength; set => barLength = value; }
		/// <summary>
		/// Identifies the predefined types of a reinforcing bar element from which the type required may be set.
		/// </summary>
		[IfcProperty]
		public IfcReinforcingBarTypeEnum? PredefinedType { get => predefinedType; set => predefinedType = value; }
		/// <summary>
		/// Surface pattern of the reinforcing bar.
		/// </summary>
		[IfcProperty]
		public IfcReinforcingBarSurfaceEnum? BarSurface { get => barSurface; set => barSurface = value; }
	}
}
