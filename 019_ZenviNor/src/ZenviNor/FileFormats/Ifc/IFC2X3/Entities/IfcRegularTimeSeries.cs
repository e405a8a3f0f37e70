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
	/// Entity IfcRegularTimeSeries defined in IFC-Documentation.
	/// </summary>
	/// <remarks>
	/// <para><b>EXPRESS specification (Schema: IFC2X3_FINAL):</b></para>
	/// <code lang="express">
	/// ENTITY IfcRegularTimeSeries
	///   SUBTYPE OF (IfcTimeSeries);
	///   TimeStep: IfcTimeMeasure;
	///   Values: LIST[1:?] OF IfcTimeSeriesValue;
	/// END_ENTITY;
	/// </code>
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRegularTimeSeries : IfcTimeSeries
	{
		/// <summary>
		/// Corresponds to IFC attribute TimeStep.
		/// </summary>
		private IfcTimeMeasure timeStep = null;

		private IfcCollection<IfcTimeSeriesValue> values = null;

		/// <summary>
		/// Corresponds to IFC attribute TimeStep.
		/// </summary>
		[IfcAttribute]
		public IfcTimeMeasure TimeStep
		{
			get
			{
				return timeStep;
			}
			set
			{
				timeStep = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute Values.
		/// </summary>
		[IfcAttribute]
		[IfcCollectionItem(ItemType = typeof(IfcTimeSeriesValue))]
		public IfcCollection<IfcTimeSeriesValue> Values
		{
			get
			{
				return values;
			}
			set
			{
				values = value;
			}
		}
	}
}
