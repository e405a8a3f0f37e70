namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	/// <summary>
	/// <para>
	/// IfcAreaMeasure is a measure of the extent of a planar surface.
	/// </para>
	/// </summary>
	/// <remarks>
	/// Area is a derived unit.
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcAreaMeasure4X3: IIfcType
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public double Value { get; set; }
	}
}
