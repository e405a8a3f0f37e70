namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	/// <summary>
	/// <para>
	/// Arc index: A list of three positive integers (pointers to the CoordList) where the first integer defines the start point, the second the arc point and the last the end point.
	/// </para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcArcIndex4X3: IIfcType
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		[TypeReference(TargetType = typeof(IfcPositiveInteger4X3))]
		public IfcCollection<IfcPositiveInteger4X3> Value { get; set; }
	}
}
