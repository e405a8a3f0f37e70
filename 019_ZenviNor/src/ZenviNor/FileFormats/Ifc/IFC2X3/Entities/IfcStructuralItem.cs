using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Grammars.Extended;
using ZenviNor.System.Text;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Transform;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Definition from IFC2X3: Structural item represent generic supertype of those elements that can be involved in some structural action or be the object of a structural response.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralItem : IfcProduct
	{
		
		///<summary>
		/// Checks whether the relating element of the given relation is this item.
		///</summary>
		private bool IsRelatingElement(IfcRelConnectsStructuralActivity relation)
		{
			if (relation.RelatingElement == null)
			{
				return false;
			}
			return relation.RelatingElement.Equals(this);
		}

	}
}
