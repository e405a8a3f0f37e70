using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcReferent4X3 : IfcPositioningElement4X3
	{
		private IfcReferentTypeEnum4X3? predefinedType;
		[EntityAttribute] public IfcReferentTypeEnum4X3? PredefinedType { get { return predefinedType; } set { predefinedType = value; } }
	}
}
