using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.DataSource;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcResourceTime
    /// <para>
    /// For elements used as process resources - additional scheduling information relating to the use of the element.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcResourceTime : IfcSchedulingTime // [DELPHI PART START] IfcResourceTime = CLASS(IfcSchedulingTime) [DELPHI PART END]
    {
        private IfcDuration ScheduleWorkField;
        private IfcPositiveRatioMeasure ScheduleUsageField;
        private IfcDateTime ScheduleStartField;
        private IfcDateTime ScheduleFinishField;
        private IfcLabel ScheduleContourField;
        private IfcDuration LevelingDelayField;
        private IfcBoolean IsOverAllocatedField;
        private IfcDateTime StatusTimeField;
        private IfcDuration ActualWorkField;
        private IfcPositiveRatioMeasure ActualUsageField;
        private IfcDateTime ActualStartField;
        private IfcDateTime ActualFinishField;
        private IfcDuration RemainingWorkField;
        private IfcPositiveRatioMeasure RemainingUsageField;
        private IfcPositiveRatioMeasure CompletionField;

        /// <summary>
        /// ScheduleWork
        /// <para>
        /// Duration for which a resource has been scheduled to perform a task (scheduled duration * percentage of commitment)
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcDuration ScheduleWork
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:ScheduleWork - GET 
                // [DELPHI PART START]  Result := FScheduleWork
                return this.ScheduleWorkField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:ScheduleWork - SET
                // [DELPHI PART START]  FScheduleWork := Value
                this.ScheduleWorkField = value;
                #endregion
            }
        }

        /// <summary>
        /// ScheduleUsage
        /// <para>
        /// Percentage of commitment to usage of resource assuming 100% = full time
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcPositiveRatioMeasure ScheduleUsage
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:ScheduleUsage - GET 
                // [DELPHI PART START]  Result := FScheduleUsage
                return this.ScheduleUsageField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:ScheduleUsage - SET
                // [DELPHI PART START]  FScheduleUsage := Value
                this.ScheduleUsageField = value;
                #endregion
            }
        }

        /// <summary>
        /// ScheduleStart
        /// <para>
        /// Scheduled time for commencement of resource usage
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcDateTime ScheduleStart
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:ScheduleStart - GET 
                // [DELPHI PART START]  Result := FScheduleStart
                return this.ScheduleStartField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:ScheduleStart - SET
                // [DELPHI PART START]  FScheduleStart := Value
                this.ScheduleStartField = value;
                #endregion
            }
        }

        /// <summary>
        /// ScheduleFinish
        /// <para>
        /// Scheduled time for completion of resource usage
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcDateTime ScheduleFinish
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:ScheduleFinish - GET 
                // [DELPHI PART START]  Result := FScheduleFinish
                return this.ScheduleFinishField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:ScheduleFinish - SET
                // [DELPHI PART START]  FScheduleFinish := Value
                this.ScheduleFinishField = value;
                #endregion
            }
        }

        /// <summary>
        /// ScheduleContour
        /// <para>
        /// Named contour of resource usage against time e.g. FLAT, NORMAL, FRONTLOAD, BACKLOAD, BELL
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcLabel ScheduleContour
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:ScheduleContour - GET 
                // [DELPHI PART START]  Result := FScheduleContour
                return this.ScheduleContourField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:ScheduleContour - SET
                // [DELPHI PART START]  FScheduleContour := Value
                this.ScheduleContourField = value;
                #endregion
            }
        }

        /// <summary>
        /// LevelingDelay
        /// <para>
        /// Duration for which commitment of resource may be delayed for levelling
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcDuration LevelingDelay
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:LevelingDelay - GET 
                // [DELPHI PART START]  Result := FLevelingDelay
                return this.LevelingDelayField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:LevelingDelay - SET
                // [DELPHI PART START]  FLevelingDelay := Value
                this.LevelingDelayField = value;
                #endregion
            }
        }

        /// <summary>
        /// IsOverAllocated
        /// <para>
        /// Indicates whether the resource is over allocated at some time during its allocations
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcBoolean IsOverAllocated
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:IsOverAllocated - GET 
                // [DELPHI PART START]  Result := FIsOverAllocated
                return this.IsOverAllocatedField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:IsOverAllocated - SET
                // [DELPHI PART START]  FIsOverAllocated := Value
                this.IsOverAllocatedField = value;
                #endregion
            }
        }

        /// <summary>
        /// StatusTime
        /// <para>
        /// Time of last status information for this resource time period
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcDateTime StatusTime
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:StatusTime - GET 
                // [DELPHI PART START]  Result := FStatusTime
                return this.StatusTimeField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:StatusTime - SET
                // [DELPHI PART START]  FStatusTime := Value
                this.StatusTimeField = value;
                #endregion
            }
        }

        /// <summary>
        /// ActualWork
        /// <para>
        /// Duration for which resource submitted for tasks as status information in this resource time period
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcDuration ActualWork
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:ActualWork - GET 
                // [DELPHI PART START]  Result := FActualWork
                return this.ActualWorkField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:ActualWork - SET
                // [DELPHI PART START]  FActualWork := Value
                this.ActualWorkField = value;
                #endregion
            }
        }

        /// <summary>
        /// ActualUsage
        /// <para>
        /// Percentage of actual use of resource as status information in this resource time period
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcPositiveRatioMeasure ActualUsage
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:ActualUsage - GET 
                // [DELPHI PART START]  Result := FActualUsage
                return this.ActualUsageField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:ActualUsage - SET
                // [DELPHI PART START]  FActualUsage := Value
                this.ActualUsageField = value;
                #endregion
            }
        }

        /// <summary>
        /// ActualStart
        /// <para>
        /// Actual time for commencement of performance for this resource time period
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcDateTime ActualStart
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:ActualStart - GET 
                // [DELPHI PART START]  Result := FActualStart
                return this.ActualStartField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:ActualStart - SET
                // [DELPHI PART START]  FActualStart := Value
                this.ActualStartField = value;
                #endregion
            }
        }

        /// <summary>
        /// ActualFinish
        /// <para>
        /// Actual time for completion of performance or estimated time where performance has not finished
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcDateTime ActualFinish
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:ActualFinish - GET 
                // [DELPHI PART START]  Result := FActualFinish
                return this.ActualFinishField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:ActualFinish - SET
                // [DELPHI PART START]  FActualFinish := Value
                this.ActualFinishField = value;
                #endregion
            }
        }

        /// <summary>
        /// RemainingWork
        /// <para>
        /// Estimated remaining duration of resource commitment to complete assigned tasks for this resource time period
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcDuration RemainingWork
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:RemainingWork - GET 
                // [DELPHI PART START]  Result := FRemainingWork
                return this.RemainingWorkField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:RemainingWork - SET
                // [DELPHI PART START]  FRemainingWork := Value
                this.RemainingWorkField = value;
                #endregion
            }
        }

        /// <summary>
        /// RemainingUsage
        /// <para>
        /// Estimated percentage of resource usage remaining for this resource time period
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcPositiveRatioMeasure RemainingUsage
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:RemainingUsage - GET 
                // [DELPHI PART START]  Result := FRemainingUsage
                return this.RemainingUsageField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:RemainingUsage - SET
                // [DELPHI PART START]  FRemainingUsage := Value
                this.RemainingUsageField = value;
                #endregion
            }
        }

        /// <summary>
        /// Completion
        /// <para>
        /// Estimated percentage completion of resource assignment at status date for this resource time period (0.0 pending, 1.0 complete)
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcPositiveRatioMeasure Completion
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:Completion - GET 
                // [DELPHI PART START]  Result := FCompletion
                return this.CompletionField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:Completion - SET
                // [DELPHI PART START]  FCompletion := Value
                this.CompletionField = value;
                #endregion
            }
        }
    }
} // [DELPHI PART START] end [DELPHI PART END]
