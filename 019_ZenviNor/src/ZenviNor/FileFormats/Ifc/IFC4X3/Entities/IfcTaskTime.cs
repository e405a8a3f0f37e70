using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
#region IfcTaskTime
/// <summary>
/// <para>
/// This entity represents a discretely defined period in time that is planned, estimated or has actually occurred in which 
/// task work is expected to be carried out, is being carried out or was carried out.
/// </para></summary>
/// 
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
public class IfcTaskTime : IfcSchedulingTime {
#region attributes
private IfcTaskDurationEnum? durationType; 
private IfcDuration scheduleDuration; 
private IfcDateTime scheduleStart; 
private IfcDateTime scheduleFinish; 
private IfcDateTime earlyStart; 
private IfcDateTime earlyFinish; 
private IfcDateTime lateStart; 
private IfcDateTime lateFinish; 
private IfcDuration freeFloat; 
private IfcDuration totalFloat; 
private IfcBoolean isCritical; 
private IfcDateTime statusTime; 
private IfcDuration actualDuration; 
private IfcDateTime actualStart; 
private IfcDateTime actualFinish; 
private IfcDuration remainingTime; 
private IfcPositiveRatioMeasure completion; 

[IndexedProperty]
public IfcTaskDurationEnum? DurationType {
	get { return this.durationType; }
	set { durationType = value; } 
}
[IndexedProperty]
public IfcDuration ScheduleDuration {
	get { return this.scheduleDuration; }
	set { scheduleDuration = value; } 
}
[IndexedProperty]
public IfcDateTime ScheduleStart {
	get { return this.scheduleStart; }
	set { scheduleStart = value; } 
}
[IndexedProperty]
public IfcDateTime ScheduleFinish {
	get { return this.scheduleFinish; }
	set { scheduleFinish = value; } 
}
[IndexedProperty]
public IfcDateTime EarlyStart {
	get { return this.earlyStart; }
	set { earlyStart = value; } 
}
[IndexedProperty]
public IfcDateTime EarlyFinish {
	get { return this.earlyFinish; }
	set { earlyFinish = value; } 
}
[IndexedProperty]
public IfcDateTime LateStart {
	get { return this.lateStart; }
	set { lateStart = value; } 
}
[IndexedProperty]
public IfcDateTime LateFinish {
	get { return this.lateFinish; }
	set { lateFinish = value; } 
}
[IndexedProperty]
public IfcDuration FreeFloat {
	get { return this.freeFloat; }
	set { freeFloat = value; } 
}
[IndexedProperty]
public IfcDuration TotalFloat {
	get { return this.totalFloat; }
	set { totalFloat = value; } 
}
[IndexedProperty]
public IfcBoolean IsCritical {
	get { return this.isCritical; }
	set { isCritical = value; } 
}
[IndexedProperty]
public IfcDateTime StatusTime {
	get { return this.statusTime; }
	set { statusTime = value; } 
}
[IndexedProperty]
public IfcDuration ActualDuration {
	get { return this.actualDuration; }
	set { actualDuration = value; } 
}
[IndexedProperty]
public IfcDateTime ActualStart {
	get { return this.actualStart; }
	set { actualStart = value; } 
}
[IndexedProperty]
public IfcDateTime ActualFinish {
	get { return this.actualFinish; }
	set { actualFinish = value; } 
}
[IndexedProperty]
public IfcDuration RemainingTime {
	get { return this.remainingTime; }
	set { remainingTime = value; } 
}
[IndexedProperty]
public IfcPositiveRatioMeasure Completion {
	get { return this.completion; }
	set { completion = value; } 
}
#endregion
}

#endregion IfcTaskTime

}
