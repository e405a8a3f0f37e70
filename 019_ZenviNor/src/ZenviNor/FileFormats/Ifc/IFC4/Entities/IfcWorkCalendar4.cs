using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
    /// <para>An IfcWorkCalendar establishes the time available for a set of work to be executed by defining the periods in which the work can take place (working times) and the periods excepted from them (exception times).</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
    public class IfcWorkCalendar4 : IfcControl4
	{
		private IfcCollection<IfcWorkTime4> workingTimes;
		private IfcCollection<IfcWorkTime4> exceptionTimes;
		private IfcWorkCalendarTypeEnum4? predefinedType;

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcWorkTime4))]
		public IfcCollection<IfcWorkTime4> WorkingTimes { get => workingTimes; set => workingTimes = value; }
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcWorkTime4))]
		public IfcCollection<IfcWorkTime4> ExceptionTimes { get => exceptionTimes; set => exceptionTimes = value; }
		[EntityAttribute]
		public IfcWorkCalendarTypeEnum4? PredefinedType { get => predefinedType; set => predefinedType = value; }
	}
}
