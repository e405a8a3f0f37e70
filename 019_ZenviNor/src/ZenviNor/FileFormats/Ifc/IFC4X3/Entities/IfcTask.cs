using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <p>An IfcTask is an identifiable unit of work that needs to be performed.</p><p>HISTORY: New entity in IFC2x2.</p><p>IFC2X3 CHANGE: Attribute LogicalOperator of type IfcLogicalOperatorEnum no longer defined.</p><p>IFC2X3 CHANGE: Attribute WorkMethod of type IfcLabel added.</p><p>IFC4 CHANGE: Attribute TaskTime of type IfcTaskTime added.</p>
	/// <p>Definition from IFC2X3: An IfcTask specifies an activity that needs to be performed as part of the overall project works. The task may be specified either as an individual task, to be undertaken once, or by a task type for which the task becomes an occurrence. Typically, a task consumes time and resources, the extent of which may or may not be known. The intent of the IfcTask is to represent the individual activities that comprise all of the efforts to be undertaken in the entire project, including design, procurement, and construction of the designed facility. A task that represents the accomplishment of a significant element of the project is referred to as a milestone task, which may be used as a performance measure within the project. Note that the representation of efficiency by orderliness and interrelationship of activities, the utilization of safety precautions to prevent delay or material damage and accomplishment of activities by specified dates is represented by the IfcTaskSequence. An IfcTask may also be specified as a subtask within an IfcWorkPlan. Tasks performed over a time interval may also be decomposed into Task Time Recurring.</p>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTask4X3 : IfcProcess4X3
	{
		/// <summary>
		/// <p>Definition from IFC2X3: The name of the status of the state of progress of the task.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcLabel4X3 Status
		{
			get
			{
				return this.status;
			}
			
			set
			{
				this.status = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: An add on string to cover the more complex supported work plan procedures as defined in the IfcWorkPlan. Each supported value of WorkMethod corresponds to one rule for drawing the diagram lines.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcLabel4X3 WorkMethod
		{
			get
			{
				return this.workMethod;
			}
			
			set
			{
				this.workMethod = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: Indication whether the task represents a project milestone.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcBoolean4X3 IsMilestone
		{
			get
			{
				return this.isMilestone;
			}
			
			set
			{
				this.isMilestone = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: The priority is used to define multiple critical paths through the project plan. The value of zero for PriorityNr is the default value assigned to all tasks on a plan. Higher numbers indicate higher priority (the highest priority is 100).</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcInteger4X3 Priority
		{
			get
			{
				return this.priority;
			}
			
			set
			{
				this.priority = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: Rules for task completion. State attributes that are the logical sum of Status and WorkMethod that must be set to specify that the task has been completed.</p><p>IFC4 CHANGE: Attribute TaskTime added.</p>
		/// </summary>
		[EntityAttribute]
		public IfcTaskTime4X3 TaskTime
		{
			get
			{
				return this.taskTime;
			}
			
			set
			{
				this.taskTime = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: An optional attribute used to give more information about the nature of the task.</p>
		/// </summary>
		[EntityAttribute]
		public System.Nullable<Types.IfcTaskTypeEnum4X3> PredefinedType
		{
			get
			{
				return this.predefinedType;
			}
			
			set
			{
				this.predefinedType = value;
			}
		}
		
		private Types.IfcLabel4X3 status;
		private Types.IfcLabel4X3 workMethod;
		private Types.IfcBoolean4X3 isMilestone;
		private Types.IfcInteger4X3 priority;
		private IfcTaskTime4X3 taskTime;
		private System.Nullable<Types.IfcTaskTypeEnum4X3> predefinedType;
	}
	/// <summary>
	/// <p>An IfcTaskTime is a subdivision of an elapsed period of time (IfcTask) into actual and schedule time, as well as total and free float.</p><p>HISTORY: New entity in IFC2x2.</p><p>IFC4 CHANGE: Attributes DurationType, ActualDuration, EarlyStart, EarlyFinish, ActualStart, ActualFinish, RemainingTime, and Completion added.</p>
	/// <p>Definition from IFC2X3: The attributes on IfcTaskTime define the time duration for the task (in IfcTimeOrRatioSelect) in the form of the most likely, the optimistic and pessimistic estimates for schedule and actual. The attributes on IfcTaskTime also define the float or slack for the task (in IfcTimeOrRatioSelect) in the form of total and free float. Actual time or float may be greater or smaller than schedule time or float.</p>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTaskTime4X3 : IfcSchedulingTime4X3
	{
		/// <summary>
		/// <p>Definition from IFC2X3: This attribute specifies whether the duration is measured as Elapsed, or Working Time. If schedule duration is Elapsed, the task duration will be successive hours. If schedule duration is Working Time, the time will be accrued only during the hours as described in the particular work calendar that is applicable to the task.</p>
		/// </summary>
		[EntityAttribute]
		public System.Nullable<Types.IfcTaskDurationEnum4X3> DurationType
		{
			get
			{
				return this.durationType;
			}
			
			set
			{
				this.durationType = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: Duration is the difference between the start and the end of the task.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDuration4X3 ScheduleDuration
		{
			get
			{
				return this.scheduleDuration;
			}
			
			set
			{
				this.scheduleDuration = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: ScheduleStart is the difference between the start of the task, and the start of the first actual task to be performed. If the actual task has started before the schedule start, then the ScheduleStart has a negative number. If the actual task has started after the scheduled start, then the ScheduleStart has a positive number. In case of a Finish-Start Relation, the EarlyStart of a successor is 1 day later than the EarlyFinish of the predecessor. The EarlyStart of the FinishStart successor is not affected by the ScheduleStart, but will be affected by the ScheduleFinish (the actual start of the predecessor).</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDateTime4X3 ScheduleStart
		{
			get
			{
				return this.scheduleStart;
			}
			
			set
			{
				this.scheduleStart = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: ScheduleFinish is the difference between the end of the task, and the end of the last actual task to be performed. If the actual task has started before the schedule start, then the ScheduleFinish has a negative number. If the actual task has started after the scheduled start, then the ScheduleFinish has a positive number.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDateTime4X3 ScheduleFinish
		{
			get
			{
				return this.scheduleFinish;
			}
			
			set
			{
				this.scheduleFinish = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: This is calculated attribute: that is, it is calculated by CPMs in which the early start date is a function of the initial schedule start date and the completed task durations. If within the CPM the final task ends earlier than the originally calculated early finish dates, the early start dates are recalculated to take into account the revised early finish date. These calculated early start dates are written to this attribute. Elapsed time from the start of the process (IfcTask) until it is possible to start this particular step, if all preceding steps are executed as rapid as possible. Note that the earliest start of the project in total is derived from the latest finishing step.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDateTime4X3 EarlyStart
		{
			get
			{
				return this.earlyStart;
			}
			
			set
			{
				this.earlyStart = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: This is calculated attribute: that is, it is calculated by CPMs in which the early finish date is a function of the initial schedule start date and the completed task durations. If within the CPM the preceding tasks end earlier than the originally calculated early start dates, the early finish dates are recalculated to take into account the revised early start date. These calculated early finish dates are written to this attribute. Elapsed time from the start of the process (IfcTask) to the point it is able to finish only if all preceding steps have been executed as rapid as possible. Note that the earliest finish of the project in total is derived from the latest finishing step.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDateTime4X3 EarlyFinish
		{
			get
			{
				return this.earlyFinish;
			}
			
			set
			{
				this.earlyFinish = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: This is a calculated attribute: calculated in accordance with the CPM algorithms. This value has a zero value unless the entire task set has been scheduled with a CPM.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDateTime4X3 LateStart
		{
			get
			{
				return this.lateStart;
			}
			
			set
			{
				this.lateStart = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: This is calculated attribute: that is, it is calculated by CPMs in which the late start date is a function of the initial schedule start date and the remaining task durations. If within the CPM the final task ends later than the originally calculated late finish dates, the late start dates are recalculated to take into account the revised late finish date. These calculated late start dates are written to this attribute. Latest start within the schedule duration.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDateTime4X3 LateFinish
		{
			get
			{
				return this.lateFinish;
			}
			
			set
			{
				this.lateFinish = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: This is a calculated attribute: calculated in accordance with the CPM algorithms. This value has a zero value unless the entire task set has been scheduled with a CPM.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDuration4X3 FreeFloat
		{
			get
			{
				return this.freeFloat;
			}
			
			set
			{
				this.freeFloat = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: This is a calculated attribute: calculated in accordance with the CPM algorithms. This value has a zero value unless the entire task set has been scheduled with a CPM</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDuration4X3 TotalFloat
		{
			get
			{
				return this.totalFloat;
			}
			
			set
			{
				this.totalFloat = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: This indicates whether this task is critical (TRUE), that is on the critical path to the end of the schedule, or if the task is not critical.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcBoolean4X3 IsCritical
		{
			get
			{
				return this.isCritical;
			}
			
			set
			{
				this.isCritical = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: Relates the status to the time for which the status has been reported.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDateTime4X3 StatusTime
		{
			get
			{
				return this.statusTime;
			}
			
			set
			{
				this.statusTime = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: ActualDuration is the difference between the start and the end of a task. When the actual task has started or finished before the scheduled start, the ActualDuration might be shorter or longer than the ScheduleDuration. Typically, the actual duration will differ from the schedule duration once the actual task ends. The calculation of the ActualDuration shall be done in accordance with the selected duration type. For example: In case of the selected duration type ELAPSEDTIME the task shall not be executed on free time and the actual duration can be calculated as follows: Actual Task Finish - Actual Task Start = ActualDuration In case of the selected duration type WORKTIME the task shall be executed during free time and this typically leads to a ratio between the actual duration and the schedule duration. For example: The actual duration is 3,5 days, while 1 day corresponds to 8 working hours. Thus, in this case the actual duration is 28 hours. For the calculation of the actual duration based on the work time, the holiday calendar that is to be used is the one which is referenced at the task.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDuration4X3 ActualDuration
		{
			get
			{
				return this.actualDuration;
			}
			
			set
			{
				this.actualDuration = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: ActualStart is the difference between the scheduled start of the task, and the start of the first actual task to be performed. If the actual task has started before the schedule start, then the ActualStart has a negative number. If the actual task has started after the scheduled start, then the ActualStart has a positive number.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDateTime4X3 ActualStart
		{
			get
			{
				return this.actualStart;
			}
			
			set
			{
				this.actualStart = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: ActualFinish is the difference between the scheduled end of the task, and the actual end of the task. In case the actual task has started before the schedule start, then the ActualFinish has a negative number. If the actual task has started after the scheduled start, then the ActualFinish has a positive number.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDateTime4X3 ActualFinish
		{
			get
			{
				return this.actualFinish;
			}
			
			set
			{
				this.actualFinish = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: Remaining is the difference between the remaining elapsed time to execute a task, and the schedule duration for the task (measured in the selected duration type). In case the schedule duration for the remaining task has been exceeded, then for a few formulae, the ScheduleDuration may become -1 (indicating that there is some remaining duration, which can't be estimated). In an earned value management (EVM) system, the remaining duration can be provided directly as well as calculated from the schedule duration and percent completed.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcDuration4X3 RemainingTime
		{
			get
			{
				return this.remainingTime;
			}
			
			set
			{
				this.remainingTime = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: Completion is the percentage that defines how much of the task is completed.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcPositiveRatioMeasure4X3 Completion
		{
			get
			{
				return this.completion;
			}
			
			set
			{
				this.completion = value;
			}
		}
		
		private System.Nullable<Types.IfcTaskDurationEnum4X3> durationType;
		private Types.IfcDuration4X3 scheduleDuration;
		private Types.IfcDateTime4X3 scheduleStart;
		private Types.IfcDateTime4X3 scheduleFinish;
		private Types.IfcDateTime4X3 earlyStart;
		private Types.IfcDateTime4X3 earlyFinish;
		private Types.IfcDateTime4X3 lateStart;
		private Types.IfcDateTime4X3 lateFinish;
		private Types.IfcDuration4X3 freeFloat;
		private Types.IfcDuration4X3 totalFloat;
		private Types.IfcBoolean4X3 isCritical;
		private Types.IfcDateTime4X3 statusTime;
		private Types.IfcDuration4X3 actualDuration;
		private Types.IfcDateTime4X3 actualStart;
		private Types.IfcDateTime4X3 actualFinish;
		private Types.IfcDuration4X3 remainingTime;
		private Types.IfcPositiveRatioMeasure4X3 completion;
	}
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTaskTimeRecurring4X3 : IfcTaskTime4X3
	{
		/// <summary>
		/// <p>Definition from IFC2X3: The recurring pattern for a repeat task.</p>
		/// </summary>
		[EntityAttribute]
		public IfcRecurrencePattern4X3 Recurrence
		{
			get
			{
				return this.recurrence;
			}
			
			set
			{
				this.recurrence = value;
			}
		}
		
		private IfcRecurrencePattern4X3 recurrence;
	}
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTaskType4X3 : IfcTypeProcess4X3
	{
		/// <summary>
		/// <p>Definition from IFC2X3: List of standard tasks that may be assigned to the specific task.</p>
		/// </summary>
		[EntityAttribute]
		public System.Nullable<Types.IfcTaskTypeEnum4X3> PredefinedType
		{
			get
			{
				return this.predefinedType;
			}
			
			set
			{
				this.predefinedType = value;
			}
		}
		/// <summary>
		/// <p>Definition from IFC2X3: An add on string to cover the more complex supported work plan procedures as defined in the IfcWorkPlan. Each supported value of WorkMethod corresponds to one rule for drawing the diagram lines.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcLabel4X3 WorkMethod
		{
			get
			{
				return this.workMethod;
			}
			
			set
			{
				this.workMethod = value;
			}
		}
		
		private System.Nullable<Types.IfcTaskTypeEnum4X3> predefinedType;
		private Types.IfcLabel4X3 workMethod;
	}
	/// <summary>
	/// <p>An IfcTelecomAddress defines a telecommunication address, for example telephone, facsimile and E-mail. May be used in conjunction with, and assigned to &lt;link href=&quot;http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifcactorresource/lexical/ifcperson.htm&quot;&gt;IfcPerson&lt;/link&gt; and &lt;link href=&quot;http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifcactorresource/lexical/ifcorganization.htm&quot;&gt;IfcOrganization&lt;/link&gt; through the &lt;link href=&quot;http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifcactorresource/lexical/ifcpersonandorganization.htm&quot;&gt;IfcPersonAndOrganization&lt;/link&gt; relationship. It may also be used on &lt;link href=&quot;http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifcactorresource/lexical/ifcactorrole.htm&quot;&gt;IfcActorRole&lt;/link&gt; or &lt;link href=&quot;http://www.buildingsmart-tech.org/ifc/IFC4/final/html/segments/modelview/lexical/pset_spaceadministrative.htm&quot;&gt;Pset_SpaceAdministrative&lt;/link&gt;.</p><p>HISTORY: New entity in IFC Release 4.</p>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTelecomAddress4X3 : IfcAddress4X3
	{
		/// <summary>
		/// <p>Telephone numbers, usually as a list of lines corresponding to the Purpose attribute.</p>
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(Types.IfcLabel4X3))]
		public IfcCollection<Types.IfcLabel4X3> TelephoneNumbers
		{
			get
			{
				return this.telephoneNumbers;
			}
			
			set
			{
				this.telephoneNumbers = value;
			}
		}
		/// <summary>
		/// <p>Facsimile numbers, usually as a list of lines corresponding to the Purpose attribute.</p>
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(Types.IfcLabel4X3))]
		public IfcCollection<Types.IfcLabel4X3> FacsimileNumbers
		{
			get
			{
				return this.facsimileNumbers;
			}
			
			set
			{
				this.facsimileNumbers = value;
			}
		}
		/// <summary>
		/// <p>Pager number.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcLabel4X3 PagerNumber
		{
			get
			{
				return this.pagerNumber;
			}
			
			set
			{
				this.pagerNumber = value;
			}
		}
		/// <summary>
		/// <p>Electronic mail (E-mail) addresses, usually as a list of lines corresponding to the Purpose attribute.</p>
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(Types.IfcLabel4X3))]
		public IfcCollection<Types.IfcLabel4X3> ElectronicMailAddresses
		{
			get
			{
				return this.electronicMailAddresses;
			}
			
			set
			{
				this.electronicMailAddresses = value;
			}
		}
		/// <summary>
		/// <p>The World Wide Web (WWW) home page address.</p>
		/// </summary>
		[EntityAttribute]
		public Types.IfcURIReference4X3 WWWHomePageURL
		{
			get
			{
				return this.wwwHomePageUrl;
			}
			
			set
			{
				this.wwwHomePageUrl = value;
			}
		}
		/// <summary>
		/// <p>Messaging identifier, i.e., Skype, Facebook, etc. for communication related usage. Also represented as IRI, with &quot;sip:&quot;, &quot;skype:&quot;, &quot;fb:&quot; scheme.</p>
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(Types.IfcURIReference4X3))]
		public IfcCollection<Types.IfcURIReference4X3> MessagingIDs
		{
			get
			{
				return this.messagingIds;
			}
			
			set
			{
				this.messagingIds = value;
			}
		}
		
		private IfcCollection<Types.IfcLabel4X3> telephoneNumbers;
		private IfcCollection<Types.IfcLabel4X3> facsimileNumbers;
		private Types.IfcLabel4X3 pagerNumber;
		private IfcCollection<Types.IfcLabel4X3> electronicMailAddresses;
		private Types.IfcURIReference4X3 wwwHomePageUrl;
		private IfcCollection<Types.IfcURIReference4X3> messagingIds;
	}
}
