using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
    /// <para>An IfcWorkSchedule controls the execution of work over time. The kind of work schedule can be specified in the PredefinedType, using one of the enumerated value types.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
    public class IfcWorkSchedule4 : IfcWorkControl4
	{
		private IfcWorkScheduleTypeEnum4? predefinedType;

		[EntityAttribute]
		public IfcWorkScheduleTypeEnum4? PredefinedType { get => predefinedType; set => predefinedType = value; }
	}
}
