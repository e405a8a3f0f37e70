/*
 * Wraps a single double as an IIfcType. Value returns exactly the last double assigned, and before
 * any assignment it reads 0.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcSoundPowerLevelMeasure4X3 : global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IIfcType
{
	private double innerValue;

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
