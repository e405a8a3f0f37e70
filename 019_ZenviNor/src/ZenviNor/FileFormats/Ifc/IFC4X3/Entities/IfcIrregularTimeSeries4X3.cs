using System;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcIrregularTimeSeries4X3 : IfcTimeSeries4X3
	{

#region Fields

              private IfcCollection<IfcIrregularTimeSeriesValue4X3> values;

#endregion

#region Properties


/// <summary>
/// The set of values for the timeseries data, given as combination of date and time, and the value carried on that date for each of the Properties referenced by the time series through Time Series data list.
/// </summary>
[EntityAttributeAttribute]
 [TypeReference(TargetType = typeof(IfcIrregularTimeSeriesValue4X3))]
                public IfcCollection<IfcIrregularTimeSeriesValue4X3> Values
{
get { return values; } 
set { values = value; } 
               }

#endregion

#region Attribute index

#endregion
	}
}
