using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Task time for recurring tasks, extending the task time
	/// with a recurrence pattern.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcTaskTimeRecurring4 : IfcTaskTime4
	{
		private IfcRecurrencePattern4 recurrence;

		/// <summary>
		/// The recurrence pattern used to repeat the task.
		/// </summary>
		[EntityAttribute]
		public IfcRecurrencePattern4 Recurrence
		{
			get { return this.recurrence; }
			set { this.recurrence = value; }
		}
	} // class IfcTaskTimeRecurring4
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
