using System;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcIrregularTimeSeriesValue4X3 : IfcEntityBase
	{

#region Fields

              private IfcDateTime4X3 timeStamp;
              private IfcCollection<IfcValue4X3> listValues;

#endregion

#region Properties


/// <summary>
/// Date Time on which the value(s) for the list of properties of the time series have been recorded.
/// </summary>
[EntityAttributeAttribute]
                 public IfcDateTime4X3 TimeStamp
{
get { return timeStamp; } 
set { timeStamp = value; } 
               }

/// <summary>
/// List of individual values recorded on the Date Time which are assigned as list element to the list of properties of the time series. NOTE  The list of IfcValue is intended to record single value, irregular time series.
/// </summary>
[EntityAttributeAttribute]
 [TypeReference(TargetType = typeof(IfcValue4X3))]
                public IfcCollection<IfcValue4X3> ListValues
{
get { return listValues; } 
set { listValues = value; } 
               }

#endregion

#region Attribute index

#endregion
	}
}
