using System;
using ZenviNor.FileFormats.Ifc.Emit;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcScheduleTimeControl : IfcControl
	{
		private IfcDateTimeSelect actualStart;
		private IfcDateTimeSelect earlyStart;
		private IfcDateTimeSelect lateStart;
		private IfcDateTimeSelect scheduleStart;
		private IfcDateTimeSelect actualFinish;
		private IfcDateTimeSelect earlyFinish;
		private IfcDateTimeSelect lateFinish;
		private IfcDateTimeSelect scheduleFinish;
		private IfcTimeMeasure scheduleDuration;
		private IfcTimeMeasure actualDuration;
		private IfcTimeMeasure remainingTime;
		private IfcTimeMeasure freeFloat;
		private IfcTimeMeasure totalFloat;
		private bool isCritical;
		private IfcDateTimeSelect statusTime;
		private IfcTimeMeasure startFloat;
		private IfcTimeMeasure finishFloat;
		private IfcPositiveRatioMeasure completion;
		[zkb]
		public IfcDateTimeSelect ActualStart
		{
			get
			{
				return actualStart;
			}
			set
			{
				actualStart = value;
			}
		}
		[zkb]
		public IfcDateTimeSelect EarlyStart
		{
			get
			{
				return earlyStart;
			}
			set
			{
				earlyStart = value;
			}
		}
		[zkb]
		public IfcDateTimeSelect LateStart
		{
			get
			{
				return lateStart;
			}
			set
			{
				lateStart = value;
			}
		}
		[zkb]
		public IfcDateTimeSelect ScheduleStart
		{
			get
			{
				return scheduleStart;
			}
			set
			{
				scheduleStart = value;
			}
		}
		[zkb]
		public IfcDateTimeSelect ActualFinish
		{
			get
			{
				return actualFinish;
			}
			set
			{
				actualFinish = value;
			}
		}
		[zkb]
		public IfcDateTimeSelect EarlyFinish
		{
			get
			{
				return earlyFinish;
			}
			set
			{
				earlyFinish = value;
			}
		}
		[zkb]
		public IfcDateTimeSelect LateFinish
		{
			get
			{
				return lateFinish;
			}
			set
			{
				lateFinish = value;
			}
		}
		[zkb]
		public IfcDateTimeSelect ScheduleFinish
		{
			get
			{
				return scheduleFinish;
			}
			set
			{
				scheduleFinish = value;
			}
		}
		[zkb]
		public IfcTimeMeasure ScheduleDuration
		{
			get
			{
				return scheduleDuration;
			}
			set
			{
				scheduleDuration = value;
			}
		}
		[zkb]
		public IfcTimeMeasure ActualDuration
		{
			get
			{
				return actualDuration;
			}
			set
			{
				actualDuration = value;
			}
		}
		[zkb]
		public IfcTimeMeasure RemainingTime
		{
			get
			{
				return remainingTime;
			}
			set
			{
				remainingTime = value;
			}
		}
		[zkb]
		public IfcTimeMeasure FreeFloat
		{
			get
			{
				return freeFloat;
			}
			set
			{
				freeFloat = value;
			}
		}
		[zkb]
		public IfcTimeMeasure TotalFloat
		{
			get
			{
				return totalFloat;
			}
			set
			{
				totalFloat = value;
			}
		}
		[zkb]
		public bool IsCritical
		{
			get
			{
				return isCritical;
			}
			set
			{
				isCritical = value;
			}
		}
		[zkb]
		public IfcDateTimeSelect StatusTime
		{
			get
			{
				return statusTime;
			}
			set
			{
				statusTime = value;
			}
		}
		[zkb]
		public IfcTimeMeasure StartFloat
		{
			get
			{
				return startFloat;
			}
			set
			{
				startFloat = value;
			}
		}
		[zkb]
		public IfcTimeMeasure FinishFloat
		{
			get
			{
				return finishFloat;
			}
			set
			{
				finishFloat = value;
			}
		}
		[zkb]
		public IfcPositiveRatioMeasure Completion
		{
			get
			{
				return completion;
			}
			set
			{
				completion = value;
			}
		}
		private bool IsTimeForTask(IfcRelAssignsTasks relation)
		{
			return relation.TimeForTask.Equals(this);
		}
	}
}
