using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Grammars.Extended;
using ZenviNor.System.Text;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Transform;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Definition from IFC2X3: Structural load acts as a collection of all various specific types of loads. The load cases are based on static assumptions.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralLoad : IfcEntityBase
	{
		private IfcLabel name;
		
		///<summary>
		/// Optional name. In some cases the name is used directly in the model, while in other cases it is shown only when the use of loads is discussed and listed.
		///</summary>
		[zkb]
		public IfcLabel Name
		{
			get
			{
				IfcLabel result = this.name;
				return result;
			}
			set
			{
				name = value;
			}
		}
		
	}
}
