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
	/// Entity IfcReinforcingElement defined in IFC-Documentation.
	/// </summary>
	/// <remarks>
	/// <para><b>EXPRESS specification (Schema: IFC2X3_FINAL):</b></para>
	/// <code lang="express">
	/// ENTITY IfcReinforcingElement
	///   SUBTYPE OF (IfcBuildingElementComponent);
	///   SteelGrade: IfcLabel;
	/// END_ENTITY;
	/// </code>
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcReinforcingElement : IfcBuildingElementComponent
	{
		/// <summary>
		/// Corresponds to IFC attribute SteelGrade.
		/// </summary>
		private IfcLabel steelGrade = null;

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
	}
}
