namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;

    /// <summary>
    /// The timing of an IfcTask is relevant for planning, monitoring, and control of the tasks to be performed.  The IfcTaskTime defines the time aspects of a task.  It covers
    /// actual timing, durations, early, late, where early or late timings are also supplemented by free and total float periods.
    /// IfcTaskTime covers the following timing items:
    /// DurationType - the period types related to duration data; ScheduleDuration - the planned duration for the task;
    /// ScheduleStart - the planned start period of the task; ScheduleFinish - the planned finish period of the task;
    /// EarlyStart - the earliest possible start of the task; EarlyFinish - the earliest possible finish of the task;
    /// LateStart - the latest possible start of the task; LateFinish - the latest possible finish of the task;
    /// FreeFloat - the opportunity that exist for extending the task without affecting the earliest date of the following task;
    /// TotalFloat - the opportunity that exist for extending the task without affecting the overall program date;
    /// IsCritical - whether or not the task is critical, i.e. has no float; StatusTime - the time of the task affected by the status;
    /// ActualDuration - the actual duration for the task sans breaks; ActualStart - the actual start period of the task;
    /// ActualFinish - the actual finish period of the task; RemainingTime - the remaining period required for the task sans breaks to complete; and
    /// Completion - a value indicating the amount of work completed as a ratio of the total scheduled work.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTaskTime : IfcSchedulingTime 
    {
        #region private properties
        private IfcTaskDurationEnum? durationType; // identifier: DurationType
        private IfcDuration scheduleDuration; // identifier: ScheduleDuration
        private IfcDateTime scheduleStart; // identifier: ScheduleStart
        private IfcDateTime scheduleFinish; // identifier: ScheduleFinish
        private IfcDateTime earlyStart; // identifier: EarlyStart
        private IfcDateTime earlyFinish; // identifier: EarlyFinish
        private IfcDateTime lateStart; // identifier: LateStart
        private IfcDateTime lateFinish; // identifier: LateFinish
        private IfcDuration freeFloat; // identifier: FreeFloat
        private IfcDuration totalFloat; // identifier: TotalFloat
        private IfcBoolean isCritical; // identifier: IsCritical
        private IfcDateTime statusTime; // identifier: StatusTime
        private IfcDuration actualDuration; // identifier: ActualDuration
        private IfcDateTime actualStart; // identifier: ActualStart
        private IfcDateTime actualFinish; // identifier: ActualFinish
        private IfcDuration remainingTime; // identifier: RemainingTime
        private IfcPositiveRatioMeasure completion; // identifier: Completion

        #endregion
        #region public properties
        #region DurationType
        /// <summary>
        /// DurationType
        /// </summary>
        /// 
        [DataMember]
        public IfcTaskDurationEnum? DurationType { get { return durationType; } set { durationType = value; } }
        #endregion
        #region ScheduleDuration
        /// <summary>
        /// ScheduleDuration
        /// </summary>
        /// 
        [DataMember]
        public IfcDuration ScheduleDuration { get { return scheduleDuration; } set { scheduleDuration = value; } }
        #endregion
        #region ScheduleStart
        /// <summary>
        /// ScheduleStart
        /// </summary>
        /// 
        [DataMember]
        public IfcDateTime ScheduleStart { get { return scheduleStart; } set { scheduleStart = value; } }
        #endregion
        #region ScheduleFinish
        /// <summary>
        /// ScheduleFinish
        /// </summary>
        /// 
        [DataMember]
        public IfcDateTime ScheduleFinish { get { return scheduleFinish; } set { scheduleFinish = value; } }
        #endregion
        #region EarlyStart
        /// <summary>
        /// EarlyStart
        /// </summary>
        /// 
        [DataMember]
        public IfcDateTime EarlyStart { get { return earlyStart; } set { earlyStart = value; } }
        #endregion
        #region EarlyFinish
        /// <summary>
        /// EarlyFinish
        /// </summary>
        /// 
        [DataMember]
        public IfcDateTime EarlyFinish { get { return earlyFinish; } set { earlyFinish = value; } }
        #endregion
        #region LateStart
        /// <summary>
        /// LateStart
        /// </summary>
        /// 
        [DataMember]
        public IfcDateTime LateStart { get { return lateStart; } set { lateStart = value; } }
        #endregion
        #region LateFinish
        /// <summary>
        /// LateFinish
        /// </summary>
        /// 
        [DataMember]
        public IfcDateTime LateFinish { get { return lateFinish; } set { lateFinish = value; } }
        #endregion
        #region FreeFloat
        /// <summary>
        /// FreeFloat
        /// </summary>
        /// 
        [DataMember]
        public IfcDuration FreeFloat { get { return freeFloat; } set { freeFloat = value; } }
        #endregion
        #region TotalFloat
        /// <summary>
        /// TotalFloat
        /// </summary>
        /// 
        [DataMember]
        public IfcDuration TotalFloat { get { return totalFloat; } set { totalFloat = value; } }
        #endregion
        #region IsCritical
        /// <summary>
        /// IsCritical
        /// </summary>
        /// 
        [DataMember]
        public IfcBoolean IsCritical { get { return isCritical; } set { isCritical = value; } }
        #endregion
        #region StatusTime
        /// <summary>
        /// StatusTime
        /// </summary>
        /// 
        [DataMember]
        public IfcDateTime StatusTime { get { return statusTime; } set { statusTime = value; } }
        #endregion
        #region ActualDuration
        /// <summary>
        /// ActualDuration
        /// </summary>
        /// 
        [DataMember]
        public IfcDuration ActualDuration { get { return actualDuration; } set { actualDuration = value; } }
        #endregion
        #region ActualStart
        /// <summary>
        /// ActualStart
        /// </summary>
        /// 
        [DataMember]
        public IfcDateTime ActualStart { get { return actualStart; } set { actualStart = value; } }
        #endregion
        #region ActualFinish
        /// <summary>
        /// ActualFinish
        /// </summary>
        /// 
        [DataMember]
        public IfcDateTime ActualFinish { get { return actualFinish; } set { actualFinish = value; } }
        #endregion
        #region RemainingTime
        /// <summary>
        /// RemainingTime
        /// </summary>
        /// 
        [DataMember]
        public IfcDuration RemainingTime { get { return remainingTime; } set { remainingTime = value; } }
        #endregion
        #region Completion
        /// <summary>
        /// Completion
        /// </summary>
        /// 
        [DataMember]
        public IfcPositiveRatioMeasure Completion { get { return completion; } set { completion = value; } }
        #endregion

        #endregion
    }

}
