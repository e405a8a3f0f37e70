using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using YuzuValidation;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcWellKnownText : IfcEntityBase
{
	private IfcWellKnownTextLiteral wellKnownText;
	private IfcCoordinateReferenceSystem coordinateReferenceSystem;
	
	[ValidateYuzu]
	public IfcWellKnownTextLiteral WellKnownText
	{
		get { return wellKnownText;  }
		set { wellKnownText = value; }
	}
	
	[ValidateYuzu]
	public IfcCoordinateReferenceSystem CoordinateReferenceSystem
	{
		get { return coordinateReferenceSystem;  }
		set { coordinateReferenceSystem = value; }
	}
}

}
