/*
 * Holds an IfcLengthMeasure4X3 behind Value as an IIfcType. The setter stores whatever it is
 * given, and the getter hands that back unchanged.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcPositiveLengthMeasure4X3 : global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IIfcType
{
	private IfcLengthMeasure4X3 innerValue;

	public IfcLengthMeasure4X3 Value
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
