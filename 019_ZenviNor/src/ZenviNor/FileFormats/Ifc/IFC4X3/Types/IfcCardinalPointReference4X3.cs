namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	/// <summary>
	/// <para>
	/// Cardinal point : a reference to planar extent. Cardinal points provide datums for defining references to planar extents.
	/// </para>
	/// </summary>
	/// <remarks>
	/// HISTORY: New type added in IFC2x2
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcCardinalPointReference4X3: IIfcType
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public long Value { get; set; }
	}
}
