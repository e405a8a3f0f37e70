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
////A single point of time and its respective values.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: An irregular time series as a set of list of values for each IfcIrregularTimeSeriesValue corresponding to a time stamp.
///HISTORY New entity in IFC4
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcIrregularTimeSeriesValue : IfcEntityBase 
{

		#region IFC4X3 Specification Attributes

		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDateTime _timeStamp; 
		/// <summary>
		///Date and time at which the structural action has been recorded.
		/// </summary>
		[PropertyInfo]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDateTime TimeStamp 
		{
			 get => _timeStamp;
			 set => _timeStamp = value;
		}
		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue> _listValues; 
		/// <summary>
		///The list of multiple values giving the value for a applicable structural analysis item. It may for example hold the translational and rotational values observed from the instrumentation at the time it has be recorded.
		/// </summary>
		[PropertyInfo]
		[CollectionSetter(typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue> ListValues 
		{
			 get => _listValues;
			 set => _listValues = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
