namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	/// <summary>
	/// <para>
	/// A pair of numbers, real and imaginary, that represent a complex number.
	/// </para>
	/// <para>
	/// NOTE: The list of the two real numbers is expected to have two items in the list, the first being the real part and the second the imaginary. For example, (1, 1) represents the complex number 1+i, and (0, -1 ) represents the complex number -i.
	/// </para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcComplexNumber4X3: IIfcType
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		[TypeReference(TargetType = typeof(double))]
		public IfcCollection<double> Value { get; set; }
	}
}
