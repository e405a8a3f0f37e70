namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	/// <summary>
	/// <para>
	/// A context dependent measure describes a condition which varies depending on the circumstances in which it is being used. The actual value is expressed through reference to a condition defined, for example, within an external project library. In structural analysis the different design loads or regulations might influence the definition of the structural members.
	/// </para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcContextDependentMeasure4X3: IIfcType
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public double Value { get; set; }
	}
}
