/*
 * Holds one string behind Value as an IIfcType. It starts null, and the setter stores whatever
 * reference it receives, whether empty or null.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcPresentableText4X3 : global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IIfcType
{
	private string innerValue;

	public string Value
	{
		get
		{
			return innerValue;
		}
		set
		{
			innerValue = value;
		}
	}
}
