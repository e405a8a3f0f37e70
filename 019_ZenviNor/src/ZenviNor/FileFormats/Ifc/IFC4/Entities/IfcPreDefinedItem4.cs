using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Definition from IFC4: The pre-defined shall only be instantiated by one of its subtypes and is not meant to be instantiated directly. It is introduced to provide the common behaviour for all pre-defined entities.&lt;br/&gt;
	/// The pre-defined items have no attributes of their own as derived from IfcPresentationItem.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcPreDefinedItem4 : IfcPresentationItem4, INamedEntity, IDefinedEntity, IIfcEntity, IDrawingEntity
{

 private IfcLabel4 name;
/// <summary>
		///  Definition from IFC4: The attribute Name provides the identifier that is used to actually refer to the pre-defined item by the software that can interpret pre-defined item usage information.
		/// </summary>
		[EntityAttribute]
		public IfcLabel4 Name
		{
			get { return name; }
			set
			{
				name = value;
			}

		}
}
}
