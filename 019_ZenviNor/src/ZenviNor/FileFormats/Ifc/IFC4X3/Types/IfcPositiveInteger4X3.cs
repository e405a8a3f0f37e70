/*
 * Wraps an IfcInteger4X3 as an IIfcType. Value returns exactly what was last assigned, and the
 * setter checks nothing about the wrapped value.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcPositiveInteger4X3 : global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IIfcType
{
	private IfcInteger4X3 innerValue;

	public IfcInteger4X3 Value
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
