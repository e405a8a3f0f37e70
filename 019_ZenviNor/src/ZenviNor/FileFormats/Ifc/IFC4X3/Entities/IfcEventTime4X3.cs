using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Numerics;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcEventTime4X3 : IfcSchedulingTime4X3
{
	private IfcDateTime4X3 ActualDate_;

	private IfcDateTime4X3 EarlyDate_;

	private IfcDateTime4X3 LateDate_;

	private IfcDateTime4X3 ScheduleDate_;

	[EntityAttribute]
	public IfcDateTime4X3 ActualDate
	{
		get
		{
			return ActualDate_;
		}
		set
		{
			ActualDate_ = value;
		}
	}

	[EntityAttribute]
	public IfcDateTime4X3 EarlyDate
	{
		get
		{
			return EarlyDate_;
		}
		set
		{
			EarlyDate_ = value;
		}
	}

	[EntityAttribute]
	public IfcDateTime4X3 LateDate
	{
		get
		{
			return LateDate_;
		}
		set
		{
			LateDate_ = value;
		}
	}

	[EntityAttribute]
	public IfcDateTime4X3 ScheduleDate
	{
		get
		{
			return ScheduleDate_;
		}
		set
		{
			ScheduleDate_ = value;
		}
	}
}
