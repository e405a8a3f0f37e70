/*
 * Wraps an IfcRatioMeasure4X3, a class holding a double, so callers read the number through
 * Value.Value. The field is null until Value is assigned.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcPositiveRatioMeasure4X3 : global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IIfcType
{
	private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRatioMeasure4X3 innerValue;

	public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRatioMeasure4X3 Value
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
