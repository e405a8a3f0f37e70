namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Deserialize;
	using SelectTypes;
	using TypeEnums;

	/// <summary>
	/// <para>
	/// IfcWorkTimes define times for scheduling work.
	/// </para>
	/// HISTORY: New entity in IFC2x2
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcWorkTime4X3 : IfcSchedulingTime4X3
	{
		/// <summary>
		/// <para>
		/// Used to represent recurrence patterns.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public IfcRecurrencePattern4X3 RecurrencePattern { get; set; }

		/// <summary>
		/// <para>
		/// Exact date on which Duration starts.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDate4X3 StartDate { get; set; }

		/// <summary>
		/// <para>
		/// Exact date on which Duration ends. Hence Duration = FinishDate-StartDate.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDate4X3 FinishDate { get; set; }
	}
}
