using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// The <code>IfcReinforcementBarProperties</code> collects all required attributes for the description of the reinforcement by rebars.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcReinforcementBarProperties : IfcPreDefinedProperties
	{
		private IfcAreaMeasure totalCrossSectionArea;
		private IfcLabel steelGrade;
		private IfcReinforcingBarSurfaceEnum? barSurface;
		private IfcLengthMeasure effectiveDepth;
		private IfcPositiveLengthMeasure nominalBarDiameter;
		private IfcCountMeasure barCount;
		/// <summary>
		/// The overall cross section area of all bars together per defined cross section.
		/// </summary>
		[IfcProperty]
		public IfcAreaMeasure TotalCrossSectionArea { get => totalCrossSectionArea; set => totalCrossSectionArea = value; }
		/// <summary>
		/// The steel grade of the rebars as defined by the structural steel standard used.
		/// </summary>
		[IfcProperty]
		public IfcLabel SteelGrade { get => steelGrade; set => steelGrade = value; }
		/// <summary>
		/// The surface pattern of the rebars as described in the relevant steel standard.
		/// </summary>
		[IfcProperty]
		public IfcReinforcingBarSurfaceEnum? BarSurface { get => barSurface; set => barSurface = value; }
		/// <summary>
		/// The effective depth of the rebars.
		/// </summary>
		[IfcProperty]
		public IfcLengthMeasure EffectiveDepth { get => effectiveDepth; set => effectiveDepth = value; }
		/// <summary>
		/// The nominal diameter of a rebar - as defined by the structural steel standard used.
		/// </summary>
		[IfcProperty]
		public IfcPositiveLengthMeasure NominalBarDiameter { get => nominalBarDiameter; set => nominalBarDiameter = value; }
		/// <summary>
		/// The amount of rebars for the defined rebar section.
		/// </summary>
		[IfcProperty]
		public IfcCountMeasure BarCount { get => barCount; set => barCount = value; }
	}
}
