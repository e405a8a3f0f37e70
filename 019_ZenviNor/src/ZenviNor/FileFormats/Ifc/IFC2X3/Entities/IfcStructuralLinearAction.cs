using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Grammars.Extended;
using ZenviNor.System.Text;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Transform;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Definition from IFC2X3: Structural linear action represent generally distributed actions applied on structural line members or structural linear structural connections during a specific time. Linear actions are of a uniform nature (such as wind loading), although variable along member, have constant time duration.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLinearAction : IfcStructuralAction
	{
		private System.Nullable<IfcProjectedOrTrueLengthEnum> projectedOrTrue;
		
		///<summary>
		/// Switch yielding the reference of the stations where actual values are applied. TRUE means the stations are coincident with the true length of the curve, FALSE means the stations are coincident with the projected length.
		///</summary>
		[zkb]
		public System.Nullable<IfcProjectedOrTrueLengthEnum> ProjectedOrTrue
		{
			get
			{
				System.Nullable<IfcProjectedOrTrueLengthEnum> result = this.projectedOrTrue;
				return result;
			}
			set
			{
				projectedOrTrue = value;
			}
		}
		
	}
}
