namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcScheduleTimeControl2X3 : IfcControl2X3
    {
        private IfcDateTimeSelect2X3 ActualStartInternal;
        private IfcDateTimeSelect2X3 EarlyStartInternal;
        private IfcDateTimeSelect2X3 LateStartInternal;
        private IfcDateTimeSelect2X3 ScheduleStartInternal;
        private IfcDateTimeSelect2X3 ActualFinishInternal;
        private IfcDateTimeSelect2X3 EarlyFinishInternal;
        private IfcDateTimeSelect2X3 LateFinishInternal;
        private IfcDateTimeSelect2X3 ScheduleFinishInternal;
        private IfcTimeMeasure2X3 ScheduleDurationInternal;
        private IfcTimeMeasure2X3 ActualDurationInternal;
        private IfcTimeMeasure2X3 RemainingTimeInternal;
        private IfcTimeMeasure2X3 FreeFloatInternal;
        private IfcTimeMeasure2X3 TotalFloatInternal;
        private bool IsCriticalInternal;
        private IfcDateTimeSelect2X3 StatusTimeInternal;
        private IfcTimeMeasure2X3 StartFloatInternal;
        private IfcTimeMeasure2X3 FinishFloatInternal;
        private IfcPositiveRatioMeasure2X3 CompletionInternal;
        private bool IsTimeForTask(IfcRelAssignsTasks2X3 _item)
        {
            return _item.TimeForTask.Equals((object)this);
        }

        [EntityAttribute]
        public IfcDateTimeSelect2X3 ActualStart { get => ActualStartInternal; set => ActualStartInternal = value; }
        [EntityAttribute]
        public IfcDateTimeSelect2X3 EarlyStart { get => EarlyStartInternal; set => EarlyStartInternal = value; }
        [EntityAttribute]
        public IfcDateTimeSelect2X3 LateStart { get => LateStartInternal; set => LateStartInternal = value; }
        [EntityAttribute]
        public IfcDateTimeSelect2X3 ScheduleStart { get => ScheduleStartInternal; set => ScheduleStartInternal = value; }
        [EntityAttribute]
        public IfcDateTimeSelect2X3 ActualFinish { get => ActualFinishInternal; set => ActualFinishInternal = value; }
        [EntityAttribute]
        public IfcDateTimeSelect2X3 EarlyFinish { get => EarlyFinishInternal; set => EarlyFinishInternal = value; }
        [EntityAttribute]
        public IfcDateTimeSelect2X3 LateFinish { get => LateFinishInternal; set => LateFinishInternal = value; }
        [EntityAttribute]
        public IfcDateTimeSelect2X3 ScheduleFinish { get => ScheduleFinishInternal; set => ScheduleFinishInternal = value; }
        [EntityAttribute]
        public IfcTimeMeasure2X3 ScheduleDuration { get => ScheduleDurationInternal; set => ScheduleDurationInternal = value; }
        [EntityAttribute]
        public IfcTimeMeasure2X3 ActualDuration { get => ActualDurationInternal; set => ActualDurationInternal = value; }
        [EntityAttribute]
        public IfcTimeMeasure2X3 RemainingTime { get => RemainingTimeInternal; set => RemainingTimeInternal = value; }
        [EntityAttribute]
        public IfcTimeMeasure2X3 FreeFloat { get => FreeFloatInternal; set => FreeFloatInternal = value; }
        [EntityAttribute]
        public IfcTimeMeasure2X3 TotalFloat { get => TotalFloatInternal; set => TotalFloatInternal = value; }
        [EntityAttribute]
        public bool IsCritical { get => IsCriticalInternal; set => IsCriticalInternal = value; }
        [EntityAttribute]
        public IfcDateTimeSelect2X3 StatusTime { get => StatusTimeInternal; set => StatusTimeInternal = value; }
        [EntityAttribute]
        public IfcTimeMeasure2X3 StartFloat { get => StartFloatInternal; set => StartFloatInternal = value; }
        [EntityAttribute]
        public IfcTimeMeasure2X3 FinishFloat { get => FinishFloatInternal; set => FinishFloatInternal = value; }
        [EntityAttribute]
        public IfcPositiveRatioMeasure2X3 Completion { get => CompletionInternal; set => CompletionInternal = value; }
    }
}
