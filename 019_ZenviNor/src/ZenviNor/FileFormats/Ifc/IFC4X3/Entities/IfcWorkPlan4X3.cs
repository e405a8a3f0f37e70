namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Deserialize;
	using SelectTypes;
	using TypeEnums;

	/// <summary>
	/// Defines attributes that are specific to work plans. All work plan objects (generically, or specifically) including inheriting work plan types from referenced project libraries may be assigned to an element of type IfcWorkCalendar through the IfcRelAssignsToControl relationship in order to constrain allowable working times.
	/// </summary>
	/// <remarks>
	/// HISTORY: New entity in IFC2x2
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcWorkPlan4X3 : IfcWorkControl4X3
	{
		/// <summary>
		/// <para>
		/// Identifies the type of work plan specified when ENUM is used.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWorkPlanTypeEnum4X3? PredefinedType { get; set; }
	}
}
