using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// IfcRoundedRectangleProfileDef
	/// </para>
	/// <para>
	/// A rounded rectangle is rectangle with rounded extremities at each of the corners.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRoundedRectangleProfileDef2X3 : IfcRectangleProfileDef2X3
	{
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 fywz;

		/// <summary>
		/// The rounding radius at each of the corners.
		/// 
		/// The rounding radius must be positive and smaller than, or equal to half of the smallest value of either XDim or YDim.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 RoundingRadius
		{
			get
			{
				return fywz;
			}
			set
			{
				fywz = value;
			}
		}
	}
}
