using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Numerics;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcEventType4X3 : IfcTypeProcess4X3
{
	private IfcEventTypeEnum4X3? PredefinedType_;

	private IfcEventTriggerTypeEnum4X3? EventTriggerType_;

	private IfcLabel4X3 UserDefinedEventTriggerType_;

	[EntityAttribute]
	public IfcEventTypeEnum4X3? PredefinedType
	{
		get
		{
			return PredefinedType_;
		}
		set
		{
			PredefinedType_ = value;
		}
	}

	[EntityAttribute]
	public IfcEventTriggerTypeEnum4X3? EventTriggerType
	{
		get
		{
			return EventTriggerType_;
		}
		set
		{
			EventTriggerType_ = value;
		}
	}

	[EntityAttribute]
	public IfcLabel4X3 UserDefinedEventTriggerType
	{
		get
		{
			return UserDefinedEventTriggerType_;
		}
		set
		{
			UserDefinedEventTriggerType_ = value;
		}
	}
}
