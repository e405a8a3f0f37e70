//- ReSharper disable All
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcEnums;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcTypes;
using System.Linq;
using System.Reflection;
using ZenviNor.FileFormats.Ifc.IfcUtils.Implementation;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using static IfcGUID;
////<summary>
////A set of values per time stamp value.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: An irregular time series is a time series with irregular time-spacing between consecutive time points. Irregular time series can be determined as a combination of different regular time series.
///The time line indicated by the IfcTimeSeries does not apply for irregular time series and the individual time points are given by the IfcIrregularTimeSeriesValue.
///HISTORY New entity in IFC4
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcIrregularTimeSeries : IfcTimeSeries 
{

		#region IFC4X3 Specification Attributes

		private IfcCollection<IfcIrregularTimeSeriesValue> _values; 
		/// <summary>
		///Irregular time series` values for each point of time along the overall time duration.
		/// </summary>
		[PropertyInfo]
		[CollectionSetter(typeof(IfcIrregularTimeSeriesValue))]
		public IfcCollection<IfcIrregularTimeSeriesValue> Values 
		{
			 get => _values;
			 set => _values = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
