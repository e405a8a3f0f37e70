namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	/// <summary>
	/// <para>
	/// Angular velocity is the vector time rate of change of angular direction. 
	/// </para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcAngularVelocityMeasure4X3: IIfcType
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public double Value { get; set; }
	}
}
