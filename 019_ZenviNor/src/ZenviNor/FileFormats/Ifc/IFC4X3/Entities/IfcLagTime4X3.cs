using System;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcLagTime4X3 : IfcSchedulingTime4X3
	{

#region Fields

              private IfcTimeOrRatioSelect4X3 lagValue;
              private IfcTaskDurationEnum4X3? durationType;

#endregion

#region Properties


/// <summary>
/// Value of the delay for start time of the successor task in relation to the finish time of the predecessor task (finish-start, FS), or the end time in relation to the start time (start-finish, SF), or the internal delay on beginning or completion of a task; the value of the delay may be provided in terms of time, or in form of a quotient to be multiplied with mathematically determined delay time (in relation to times of successor and predecessor tasks).
/// </summary>
[EntityAttributeAttribute]
                 public IfcTimeOrRatioSelect4X3 LagValue
{
get { return lagValue; } 
set { lagValue = value; } 
               }

/// <summary>
/// Type of duration for the delay, whether it is working time or calendar time.
/// </summary>
[EntityAttributeAttribute]
                 public IfcTaskDurationEnum4X3? DurationType
{
get { return durationType; } 
set { durationType = value; } 
               }

#endregion

#region Attribute index

#endregion
	}
}
