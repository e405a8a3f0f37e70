using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using YuzuValidation;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcWorkCalendar : IfcControl
{
	private IfcCollection<IfcWorkTime> workingTimes;
	private IfcCollection<IfcWorkTime> exceptionTimes;
	private IfcWorkCalendarTypeEnum? predefinedType;
	
	[ValidateYuzu]
	[ValidateItems(typeof(IfcWorkTime))]
	public IfcCollection<IfcWorkTime> WorkingTimes
	{
		get { return workingTimes;  }
		set { workingTimes = value; }
	}
	
	[ValidateYuzu]
	[ValidateItems(typeof(IfcWorkTime))]
	public IfcCollection<IfcWorkTime> ExceptionTimes
	{
		get { return exceptionTimes;  }
		set { exceptionTimes = value; }
	}
	
	[ValidateYuzu]
	public IfcWorkCalendarTypeEnum? PredefinedType
	{
		get { return predefinedType;  }
		set { predefinedType = value; }
	}
}

}
