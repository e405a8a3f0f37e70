namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	/// <summary>
	/// <para>
	/// Date data:  Calendar date.
	/// </para>
	/// </summary>
	/// <remarks>
	/// Use of ISO 8601-1 defined formatting: Character sequence including all <br />
	/// elements as:  CCYY-MM-DD  where CC = century, YY = year within that century, MM = month <br />
	/// within that year and DD = day within that month with the hyphen as a delimiter <br />
	/// for MM and DD.  This choice is to support sorting of the string values.
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcDate4X3: IIfcType
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public string Value { get; set; }
	}
}
