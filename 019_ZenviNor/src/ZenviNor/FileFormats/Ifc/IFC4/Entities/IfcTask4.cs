using System;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>An IfcTask is a particular unit of work to be done within the construction schedule. It is directly nested within the construction schedule by the IfcRelNests relationship. Tasks that are nested within a schedule are assumed to be input to the overall construction programme.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcTask4 : IfcProcess4
	{
		private IfcLabel4 status;
		private IfcLabel4 workMethod;
		private IfcBoolean4 isMilestone;
		private IfcInteger4 priority;
		private IfcTaskTime4 taskTime;
		private System.Nullable<IfcTaskTypeEnum4> predefinedType;
		///<summary>
		///<para>Describes the extent to which the work within the task has been completed at the stipulated data date. It is an informal statement only.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcLabel4 Status
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}
		///<summary>
		///<para>Informal description of the method by which the work within the task is carried out. This can also contain informative procedures to be performed related to working method. Constraints and boundaries relating to the Work method can be defined by the IfcProcedure.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcLabel4 WorkMethod
		{
			get
			{
				return workMethod;
			}
			set
			{
				workMethod = value;
			}
		}
		///<summary>
		///<para>Defined in elaborations of the IfcTask that indicates whether the task is a milestone (TRUE) or not (FALSE).</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcBoolean4 IsMilestone
		{
			get
			{
				return isMilestone;
			}
			set
			{
				isMilestone = value;
			}
		}
		///<summary>
		///<para>Priority with which the task is to be performed, where a larger positive value indicates a higher priority in resource allocation.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcInteger4 Priority
		{
			get
			{
				return priority;
			}
			set
			{
				priority = value;
			}
		}
		///<summary>
		///<para>Time of the specified tasks schedule.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public IfcTaskTime4 TaskTime
		{
			get
			{
				return taskTime;
			}
			set
			{
				taskTime = value;
			}
		}
		///<summary>
		///<para>Identifies the predefined types of a task from which the specific type required can be set by either selecting a predefined type or by defining it as a user defined type.</para>
		///</summary>
		[EntityAttributeAttribute()]
		public System.Nullable<IfcTaskTypeEnum4> PredefinedType
		{
			get
			{
				return predefinedType;
			}
			set
			{
				predefinedType = value;
			}
		}
	}
}
