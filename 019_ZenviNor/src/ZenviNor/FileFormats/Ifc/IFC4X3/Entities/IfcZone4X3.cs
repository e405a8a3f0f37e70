namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Deserialize;
	using SelectTypes;
	using TypeEnums;

	/// <summary>
	/// <para>
	/// The spatial composition of a IfcZone do not necessary need to have a unique representation to that of other zones, that is non-overlapping of zones is not required.
	/// </para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcZone4X3 : IfcSystem4X3
	{
		/// <summary>
		/// <para>
		/// The long name given to the zone.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 LongName { get; set; }
	}
}
