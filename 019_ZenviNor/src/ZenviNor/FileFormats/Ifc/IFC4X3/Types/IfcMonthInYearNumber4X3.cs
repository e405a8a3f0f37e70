/*
 * Holds a single long behind Value as an IIfcType. The setter stores any long as given, and a new
 * instance reads 0.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcMonthInYearNumber4X3 : global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IIfcType
{
	private long innerValue;

	public long Value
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
