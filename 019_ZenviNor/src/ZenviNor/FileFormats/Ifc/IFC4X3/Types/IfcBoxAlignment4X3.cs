namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	/// <summary>
	/// <para>
	/// Box alignment: A text string that defines the alignment for a two-dimensional box. NOTE: The alignment is defined according to the unit components of the X and Y positions of the two-dimensional box of the graphic file. The positions of alignment are below for each component with the definitions, "l" for low, "m" for middle, and "h" for high. The left hand most component is the horizontal alignment, that is the X axis of the graphic, while the right hand component is the vertical axis, that is the Y axis of the graphic. Thus: ll = low, low; ml = middle, low; lm = low, middle; mm = middle, middle; hl = high, low; hm = high, middle; lh = low, high; mh = middle, high; hh = high, high
	/// </para>
	/// </summary>
	/// <remarks>
	/// HISTORY New data type in IFC2x2
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcBoxAlignment4X3: IIfcType
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public IfcLabel4X3 Value { get; set; }
	}
}
