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
	/// Entity IfcReinforcingBar defined in IFC-Documentation.
	/// </summary>
	/// <remarks>
	/// <para><b>EXPRESS specification (Schema: IFC2X3_FINAL):</b></para>
	/// <code lang="express">
	/// ENTITY IfcReinforcingBar
	///   SUBTYPE OF (IfcReinforcingElement);
	///   NominalDiameter: IfcPositiveLengthMeasure;
	///   CrossSectionArea: IfcAreaMeasure;
	///   BarLength: IfcPositiveLengthMeasure;
	///   BarRole: OPTIONAL IfcReinforcingBarRoleEnum;
	///   BarSurface: OPTIONAL IfcReinforcingBarSurfaceEnum;
	/// END_ENTITY;
	/// </code>
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcReinforcingBar : IfcReinforcingElement
	{
		/// <summary>
		/// Corresponds to IFC attribute NominalDiameter.
		/// </summary>
		private IfcPositiveLengthMeasure nominalDiameter = null;

		private IfcAreaMeasure crossSectionArea = null;

		private IfcPositiveLengthMeasure barLength = null;

		private IfcReinforcingBarRoleEnum? barRole;

		private IfcReinforcingBarSurfaceEnum? barSurface;

		/// <summary>
		/// Corresponds to IFC attribute NominalDiameter.
		/// </summary>
		[IfcAttribute]
		public IfcPositiveLengthMeasure NominalDiameter
		{
			get
			{
				return nominalDiameter;
			}
			set
			{
				nominalDiameter = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute CrossSectionArea.
		/// </summary>
		[IfcAttribute]
		public IfcAreaMeasure CrossSectionArea
		{
			get
			{
				return crossSectionArea;
			}
			set
			{
				crossSectionArea = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute BarLength.
		/// </summary>
		[IfcAttribute]
		public IfcPositiveLengthMeasure BarLength
		{
			get
			{
				return barLength;
			}
			set
			{
				barLength = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute BarRole.
		/// </summary>
		[IfcAttribute]
		public IfcReinforcingBarRoleEnum? BarRole
		{
			get
			{
				return barRole;
			}
			set
			{
				barRole = value;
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
	}
}
