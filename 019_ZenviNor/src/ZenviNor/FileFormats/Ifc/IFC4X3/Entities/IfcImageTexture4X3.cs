using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcImageTexture4X3 : IfcSurfaceTexture4X3
{
	private IfcURIReference4X3 urlReference;

	[EntityAttribute]
	public IfcURIReference4X3 URLReference
	{
		get
		{
			return urlReference;
		}
		set
		{
			urlReference = value;
		}
	}
}
