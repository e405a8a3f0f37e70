using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Task time supporting sub-day (hours, minutes,
	/// seconds) attributes. The schedule, early, late,
	/// status and actual times are given as date-time values.
	/// <para>
	/// HISTORY New entity in IFC Release 2x.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcTaskTime4 : IfcSchedulingTime4
	{
		private IfcTaskDurationEnum4? durationType;
		private IfcDuration4 scheduleDuration;
		private IfcDateTime4 scheduleStart;
		private IfcDateTime4 scheduleFinish;
		private IfcDateTime4 earlyStart;
		private IfcDateTime4 earlyFinish;
		private IfcDateTime4 lateStart;
		private IfcDateTime4 lateFinish;
		private IfcDuration4 freeFloat;
		private IfcDuration4 totalFloat;
		private IfcBoolean4 isCritical;
		private IfcDateTime4 statusTime;
		private IfcDuration4 actualDuration;
		private IfcDateTime4 actualStart;
		private IfcDateTime4 actualFinish;
		private IfcDuration4 remainingTime;
		private IfcPositiveRatioMeasure4 completion;

		/// <summary>
		/// Type of the duration being specified, from the enumeration.
		/// <para>
		/// HISTORY New optional attribute in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcTaskDurationEnum4? DurationType
		{
			get { return this.durationType; }
			set { this.durationType = value; }
		}
		/// <summary>
		/// The scheduled duration, which equals either ScheduleFinish -
		/// ScheduleStart or RemainingTime + ActualDuration.
		/// </summary>
		[EntityAttribute]
		public IfcDuration4 ScheduleDuration
		{
			get { return this.scheduleDuration; }
			set { this.scheduleDuration = value; }
		}
		/// <summary>
		/// The scheduled start time. It corresponds to a time within the working
		/// hours (times within a work day) based on the work schedule associated
		/// with the task (while taking nonworking time exceptions into account).
		/// For a milestone activity, ScheduleStart equals ScheduleFinish.
		/// <para>
		/// HISTORY New optional attribute in IFC Release 2x, changed to mandatory
		/// in 2x3.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDateTime4 ScheduleStart
		{
			get { return this.scheduleStart; }
			set { this.scheduleStart = value; }
		}
		/// <summary>
		/// The scheduled finish time. It corresponds to a time within working
		/// hours (times within a working day), that might be later than the
		/// calculated date (called 'short finish') because of scheduled non-work
		/// time. Whether a task shall be scheduled to its full finish or only to
		/// its short finish, can be specified using the attribute ScheduleContour
		/// of IfcTask.
		/// <para>
		/// HISTORY New optional attribute in IFC Release 2x, changed to mandatory
		/// in 2x3.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDateTime4 ScheduleFinish
		{
			get { return this.scheduleFinish; }
			set { this.scheduleFinish = value; }
		}
		/// <summary>
		/// The early start time as computed based on the dependencies on (that
		/// is, relationships to) other tasks. Early start computation follows
		/// the precedence of a dependency as being specified by the attribute
		/// Type of IfcRelSequence, i.e. is based on the finish time of the
		/// preceding task (finish-start dependency), on the start time of the
		/// preceding task (start-start dependencies) or on both the finish time
		/// and the start time of the preceding task (finish-finish dependency or
		/// start-finish dependency as preceding relationships). The duration as
		/// provided by the Lag attribute of IfcRelSequence is being used for
		/// computing the early start time. If no lag time is specified, zero time
		/// is being used.
		/// For a milestone, EarlyStart = EarlyFinish. Early times, late times, and
		/// float times are computed by forward and backward pass through the work
		/// plan using earliest and latest times of the ScheduleStart. However, the
		/// early times, late times and thus also the float times are computed using
		/// the original durations, whereas the scheduled durations may have been
		/// modified. Thus, the record of early start, early finish, late start, late
		/// finish and the various floats will change only when the work plan is
		/// recalculated, while the ScheduleStart and ScheduleFinish may float within
		/// their limits.
		/// <para>
		/// HISTORY Added to view definition in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDateTime4 EarlyStart
		{
			get { return this.earlyStart; }
			set { this.earlyStart = value; }
		}
		/// <summary>
		/// Early finish time as computed based on dependencies on (that is
		/// relationships to) other tasks. Early finish computation follows
		/// the precedence of a dependency as being specified by the Type
		/// of IfcRelSequence, i.e. is based on the finish time of the preceding
		/// object (finish-start and finish-finish dependencies) or on the
		/// start time of the preceding object (start-start the start-finish
		/// dependencies)). The duration as provided by the Lag attribute of
		/// IfcRelSequence is being used for computing the early finish time.
		/// If no lag time is specified, zero time is being used.
		/// <para>
		/// HISTORY Added to view definition in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDateTime4 EarlyFinish
		{
			get { return this.earlyFinish; }
			set { this.earlyFinish = value; }
		}
		/// <summary>
		/// The late start time. It is computed by subtracting the duration
		/// of this task from the late finish time, while taking into account
		/// nonworking time exceptions. In contrast to the early start time
		/// (which is computed based on task dependencies), the late start
		/// time is computed based on the schedule constraints of the
		/// successor tasks (the tasks that this task precedes) as being
		/// indicated by the type of predecessor relationship. If such a
		/// schedule constraint does not exist, the late start time is not
		/// being regarded.
		/// For a milestone, LateStart = LateFinish.
		/// <para>
		/// HISTORY Added to view definition in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDateTime4 LateStart
		{
			get { return this.lateStart; }
			set { this.lateStart = value; }
		}
		/// <summary>
		/// The late finish time. It is computed based on backward pass, i.e.
		/// is the latest possible start time of the successor task compliant
		/// with the schedule relationship to the successor task, while taking
		/// nonworking time into account.
		/// <para>
		/// HISTORY New optional attribute in IFC Release 2x, changed to mandatory
		/// in 2x3.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDateTime4 LateFinish
		{
			get { return this.lateFinish; }
			set { this.lateFinish = value; }
		}
		/// <summary>
		/// The free float time. Free float reduces the duration of the task.
		/// It is computed based on forward pass, i.e. the difference between
		/// the earliest of the end points of each of the preceding relationships
		/// (taking into account the lag attribute), and the task's early finish
		/// (taking into account the duration).
		/// TotalFloat is greater or equal to FreeFloat and the same for forward
		/// pass and backward pass.
		/// <para>
		/// HISTORY Added to view definition in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDuration4 FreeFloat
		{
			get { return this.freeFloat; }
			set { this.freeFloat = value; }
		}
		/// <summary>
		/// The total float time. Total float extends the task's duration.
		/// It is computed based on backward pass, i.e. the difference
		/// between the earliest of the start points of each of the succeeding
		/// relationships, either late start time or late finish time depending on
		/// the type of succeeding dependency (taking into account the lag
		/// attribute), and the task's late finish time (taking into account the
		/// duration). TotalFloat is greater or equal to FreeFloat and the same for
		/// forward pass and backward pass.
		/// <para>
		/// HISTORY Added to view definition in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDuration4 TotalFloat
		{
			get { return this.totalFloat; }
			set { this.totalFloat = value; }
		}
		/// <summary>
		/// A task is critical if it has no total float. It can't slip without
		/// affecting the occurrence at its end. Criticality only needs to be declared
		/// when the critical state is established through IfcTaskTime.
		/// <para>
		/// HISTORY New optional attribute in IFC Release 2x (2001).
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcBoolean4 IsCritical
		{
			get { return this.isCritical; }
			set { this.isCritical = value; }
		}
		/// <summary>
		/// The current date time of status [status date].
		/// <para>
		/// HISTORY New optional attribute in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDateTime4 StatusTime
		{
			get { return this.statusTime; }
			set { this.statusTime = value; }
		}
		/// <summary>
		/// The summation of the elapsed work time on a task occurrence.
		/// ActualDuration can be specified instead of or together with the
		/// ActualStart and the RemainingDuration in order to express status
		/// information. When specified together with the ActualStart so, ActualDuration
		/// shall be less or equal to the time between ActualStart and the status date
		/// (StatusTime). If this time is longer than the ActualDuration, the task
		/// has a premature completion time which does not match the progress of the
		/// task.
		/// <para>
		/// HISTORY Added to view definition in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDuration4 ActualDuration
		{
			get { return this.actualDuration; }
			set { this.actualDuration = value; }
		}
		/// <summary>
		/// The start time of the task. ActualStart can be specified instead of or
		/// together with the ActualDuration and the RemainingDuration in order to
		/// express status information. When specified together with the ActualDuration
		/// so, the value of ActualStart shall be less or equal to the status date
		/// (StatusTime) minus the ActualDuration. Otherwise the task has a premature
		/// completion time which does not match the progress of the task.
		/// <para>
		/// HISTORY Added to view definition in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDateTime4 ActualStart
		{
			get { return this.actualStart; }
			set { this.actualStart = value; }
		}
		/// <summary>
		/// Completion time of the task as far as the current work is concerned.
		/// Comparing actual time information [ActualStart, ActualFinish] with
		/// scheduled time information [ScheduleStart, ScheduleFinish] illustrates
		/// if the work progresses within schedule or not.
		/// <para>
		/// HISTORY Added to view definition in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDateTime4 ActualFinish
		{
			get { return this.actualFinish; }
			set { this.actualFinish = value; }
		}
		/// <summary>
		/// The remaining time assessed at the status date (StatusTime) and counting
		/// from there onwards. When entered together with the actual duration, it
		/// increases the schedule duration.
		/// <para>
		/// HISTORY Added to view definition in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcDuration4 RemainingTime
		{
			get { return this.remainingTime; }
			set { this.remainingTime = value; }
		}
		/// <summary>
		/// Ratio of the actually elapsed work time and the scheduled remaining time.
		/// Alternatively, the value can be calculated from the relationship of the
		/// actual duration and the summation of the actual duration and schedule
		/// duration.
		/// <para>
		/// HISTORY New optional attribute in IFC Release 2x.
		/// </para>
		/// </summary>
		[EntityAttribute]
		public IfcPositiveRatioMeasure4 Completion
		{
			get { return this.completion; }
			set { this.completion = value; }
		}
	} // class IfcTaskTime4
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
