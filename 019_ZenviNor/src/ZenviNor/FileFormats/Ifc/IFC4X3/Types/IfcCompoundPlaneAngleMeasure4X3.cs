using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	/// <summary>
	/// <para>
	/// A list of from three to four integer values that describes an angle with a precision up to a microdegree.
	/// The list elements represent degrees, minutes, seconds ( and millionth of seconds). Each is an integer value with the same sign as the first element (including zero); the second element takes a value between 0 and 59; the third element takes a value between 0 and 59, and the fourth value ( millionth of seconds)takes a value between 0 and 999 999.
	/// </para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcCompoundPlaneAngleMeasure4X3: IIfcType
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		[TypeReference(TargetType = typeof(long))]
		public IfcCollection<long> Value { get; set; }
	}
}
