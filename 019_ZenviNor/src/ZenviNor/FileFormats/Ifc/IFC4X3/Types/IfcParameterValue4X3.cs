/*
 * Holds one double behind Value and also exposes it to IIfcNumericType callers, so numeric code
 * can read it without knowing this type.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcParameterValue4X3 : global::IIfcNumericType, global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IIfcType
{
	private double innerValue;

	/// <summary>
	/// Implemented explicitly, so it can only be reached through an IIfcNumericType reference. It
	/// returns the current Value unchanged.
	/// </summary>
	double global::IIfcNumericType.GetNumericValue()
	{
		return Value;
	}

	public double Value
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
