namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	/// <summary>
	/// <para>
	/// Amount of substance is a SI base unit. In this measure the type of substance also has been defined.
	/// </para>
	/// <para>
	/// NOTE: 
	/// <list type="number">
	/// <item>
	///  <description>One mole is defined as the amount of substance of a system which contains as many elementary entities as there are atoms in 0,012 kilogram of Carbon 12.</description>
	/// </item>
	/// <item>
	///  <description>When the mole is used, the elementary entities must be specified, and may be atoms, molecules, ions, electrons, other particles, or specified groups of such particles.</description>
	/// </item>
	/// </list> 
	/// </para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcAmountOfSubstanceMeasure4X3: IIfcType
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public double Value { get; set; }
	}
}
