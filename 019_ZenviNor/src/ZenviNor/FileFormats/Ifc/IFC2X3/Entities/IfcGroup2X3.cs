using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcGroup2X3 : IfcObject2X3
{
	private bool IsRelatingGroupOf(IfcRelAssignsToGroup2X3 t)
	{
		return t.RelatingGroup.Equals(this);
	}
}
