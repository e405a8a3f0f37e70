namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
#region IfcTaskTimeRecurring
/// <summary>
/// <para>
/// This entity represents a task time that recurs according to a recurrence pattern.
/// </para></summary>
/// 
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
public class IfcTaskTimeRecurring : IfcTaskTime {
#region attributes
private IfcRecurrencePattern recurrence; 

[IndexedProperty]
public IfcRecurrencePattern Recurrence {
	get { return this.recurrence; }
	set { recurrence = value; } 
}
#endregion
}

#endregion IfcTaskTimeRecurring

}
