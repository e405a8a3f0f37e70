using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
    /// <para>An IfcWorkPlan describes a plan of work within the construction domain. The kind of work plan can be specified in the PredefinedType, using one of the enumerated value types.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
    public class IfcWorkPlan4 : IfcWorkControl4
	{
		private IfcWorkPlanTypeEnum4? predefinedType;

		[EntityAttribute]
		public IfcWorkPlanTypeEnum4? PredefinedType { get => predefinedType; set => predefinedType = value; }
	}
}
