using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPermit2X3 : IfcControl2X3
{
	private IfcIdentifier2X3 permitId;

	[EntityAttribute]
	public IfcIdentifier2X3 PermitID
	{
		get
		{
			return permitId;
		}
		set
		{
			permitId = value;
		}
	}
}
