using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2x3.Analysis;
using ZenviNor.FileFormats.Ifc.IFC2x3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2x3.Helpers;
using ZenviNor.FileFormats.Ifc.IFC2x3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Parser;
using ZenviNor.FileFormats.Ifc.IFC4.Parser.Serialization;
using ZenviNor.FileFormats.Ifc.IFC4.Schema;
using ZenviNor.FileFormats.Ifc.IFC4.Schema.Definitions;
using ZenviNor.FileFormats.Ifc.IFC4.Schema.Rules;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// Entity IfcReinforcementBarProperties defined in IFC-Documentation.
	/// </summary>
	/// <remarks>
	/// <para><b>EXPRESS specification (Schema: IFC2X3_FINAL):</b></para>
	/// <code lang="express">
	/// ENTITY IfcReinforcementBarProperties;
	///   TotalCrossSectionArea: IfcAreaMeasure;
	///   SteelGrade: IfcLabel;
	///   BarSurface: OPTIONAL IfcReinforcingBarSurfaceEnum;
	///   EffectiveDepth: OPTIONAL IfcLengthMeasure;
	///   NominalBarDiameter: OPTIONAL IfcPositiveLengthMeasure;
	///   BarCount: OPTIONAL IfcCountMeasure;
	/// END_ENTITY;
	/// </code>
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcReinforcementBarProperties : IfcEntityBase
	{
		/// <summary>
		/// Corresponds to IFC attribute TotalCrossSectionArea.
		/// </summary>
		private IfcAreaMeasure totalCrossSectionArea = null;

		private IfcLabel steelGrade = null;

		private IfcReinforcingBarSurfaceEnum? barSurface;

		private IfcLengthMeasure effectiveDepth = null;

		private IfcPositiveLengthMeasure nominalBarDiameter = null;

		private IfcCountMeasure barCount = null;

		/// <summary>
		/// Corresponds to IFC attribute TotalCrossSectionArea.
		/// </summary>
		[IfcAttribute]
		public IfcAreaMeasure TotalCrossSectionArea
		{
			get
			{
				return totalCrossSectionArea;
			}
			set
			{
				totalCrossSectionArea = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute SteelGrade.
		/// </summary>
		[IfcAttribute]
		public IfcLabel SteelGrade
		{
			get
			{
				return steelGrade;
			}
			set
			{
				steelGrade = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute BarSurface.
		/// </summary>
		[IfcAttribute]
		public IfcReinforcingBarSurfaceEnum? BarSurface
		{
			get
			{
				return barSurface;
			}
			set
			{
				barSurface = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute EffectiveDepth.
		/// </summary>
		[IfcAttribute]
		public IfcLengthMeasure EffectiveDepth
		{
			get
			{
				return effectiveDepth;
			}
			set
			{
				effectiveDepth = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute NominalBarDiameter.
		/// </summary>
		[IfcAttribute]
		public IfcPositiveLengthMeasure NominalBarDiameter
		{
			get
			{
				return nominalBarDiameter;
			}
			set
			{
				nominalBarDiameter = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute BarCount.
		/// </summary>
		[IfcAttribute]
		public IfcCountMeasure BarCount
		{
			get
			{
				return barCount;
			}
			set
			{
				barCount = value;
			}
		}
	}
}
