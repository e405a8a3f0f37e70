using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcActionRequest : IfcControl
{
	private Types.IfcIdentifier requestID;

	[zkb]
	public Types.IfcIdentifier RequestID
	{
		get
		{
			return requestID;
		}
		set
		{
			requestID = value;
		}
	}
}
