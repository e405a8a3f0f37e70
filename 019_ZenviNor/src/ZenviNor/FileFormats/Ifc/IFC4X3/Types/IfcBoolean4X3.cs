namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	/// <summary>
	/// <para>
	/// A value that is either true or false.
	/// </para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcBoolean4X3: IIfcType
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public bool Value { get; set; }
	}
}
