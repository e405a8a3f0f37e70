using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// The task type defines a characterization of sub-elements of
	/// a work schedule (the tasks). The task type has no direct geometric
	/// representation. The work method defines the way the work is performed
	/// for this task, like fill slab.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcTaskType4 : IfcTypeProcess4
	{
		private IfcTaskTypeEnum4? predefinedType;
		private IfcLabel4 workMethod;

		/// <summary>
		/// The type of the task as defined in the IfcTaskTypeEnum.
		/// </summary>
		[EntityAttribute]
		public IfcTaskTypeEnum4? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
		/// <summary>
		/// A generic label of the work method. It defines how
		/// the task shall be performed, e.g. concrete pour in the
		/// final case.
		/// </summary>
		[EntityAttribute]
		public IfcLabel4 WorkMethod
		{
			get { return this.workMethod; }
			set { this.workMethod = value; }
		}
	} // class IfcTaskType4
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
