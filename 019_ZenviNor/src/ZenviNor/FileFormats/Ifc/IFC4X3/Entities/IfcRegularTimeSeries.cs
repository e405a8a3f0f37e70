using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// The <code>IfcRegularTimeSeries</code> defines a time series where the internal measurement points are equally spaced in time.
	/// Therefore the TimeStep is defined for the whole time series. The optional notes on time of measurement can be given using the <code>IfcTimeSeriesValue</code>.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRegularTimeSeries : IfcTimeSeries
	{
		private IfcTimeMeasure timeStep;
		private IfcCollection<IfcTimeSeriesValue> values;
		/// <summary>
		/// The time interval between the measured values. The measurement times for the <code>IfcRegularTimeSeries</code> start at the <code>IfcTimeSeries.StartTime</code> and end at the <code>IfcTimeSeries.EndTime</code>.
		/// </summary>
		[IfcProperty]
		public IfcTimeMeasure TimeStep { get => timeStep; set => timeStep = value; }
		/// <summary>
		/// The ordered list of values. Each value includes optional information about the time series (storage format).
		/// </summary>
		[IfcProperty]
		[CollectionItemType(ItemType = typeof(IfcTimeSeriesValue))]
		public IfcCollection<IfcTimeSeriesValue> Values { get => values; set => values = value; }
	}
}
