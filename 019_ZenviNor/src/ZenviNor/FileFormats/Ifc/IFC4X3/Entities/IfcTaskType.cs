using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
#region IfcTaskType
/// <summary>
/// <para>
/// This entity defines a type of task. It is normally found as a constituent within a larger sequence of work tasks. 
/// Tasks are represented at the type level by an instance of IfcTaskType, 
/// the definition is used to express schedule tasks of the same kind. The type definition can be linked to work schedules in a 
/// repetitive manner. 
/// </para>
/// 
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
public class IfcTaskType : IfcTypeProcess {
#region attributes
private IfcTaskTypeEnum? predefinedType; 
private IfcLabel workMethod; 

[IndexedProperty]
public IfcTaskTypeEnum? PredefinedType {
	get { return this.predefinedType; }
	set { predefinedType = value; } 
}
[IndexedProperty]
public IfcLabel WorkMethod {
	get { return this.workMethod; }
	set { workMethod = value; } 
}
#endregion
}

#endregion IfcTaskType

}
