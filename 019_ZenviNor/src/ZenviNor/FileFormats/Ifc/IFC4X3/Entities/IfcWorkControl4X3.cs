namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Deserialize;
	using SelectTypes;
	using TypeEnums;

	/// <summary>
	/// <para>
	/// This is a generic element for control of resources and actions during the overall progress or duration of some work being performed, e.g. for construction, fabrication, installation, inspection, design, or other similar activity. IfcWorkControl is specialized to IfcWorkSchedule and IfcWorkPlan.
	/// </para>
	/// HISTORY: New entity in IFC2X2 <para />
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public abstract class IfcWorkControl4X3 : IfcControl4X3
	{
		/// <summary>
		/// <para>
		/// Date and time stamp for the current version of the work control.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDateTime4X3 CreationDate { get; set; }

		/// <summary>
		/// <para>
		/// Persons who created the work control.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcPerson4X3))]
		public IfcCollection<IfcPerson4X3> Creators { get; set; }

		/// <summary>
		/// <para>
		/// Free text intended to disclose the purpose of the work control
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Purpose { get; set; }

		/// <summary>
		/// <para>
		/// A quantified duration that must be completed by the work to complete the work.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDuration4X3 Duration { get; set; }

		/// <summary>
		/// <para>
		/// A quantified float duration for the work, or the delay allowed without affecting the end date of the work.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDuration4X3 TotalFloat { get; set; }

		/// <summary>
		/// <para>
		/// The exact or estimated start time for performing the work.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDateTime4X3 StartTime { get; set; }

		/// <summary>
		/// <para>
		/// The referenced exact or estimated end time for performing the work ending at the specified date and time.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDateTime4X3 FinishTime { get; set; }
	}
}
