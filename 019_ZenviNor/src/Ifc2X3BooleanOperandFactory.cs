using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

/// <summary>
/// Creates the boolean operand type of the IFC2X3 schema
/// </summary>
internal sealed class Ifc2X3BooleanOperandFactory : IIfcTypeProvider
{
	/// <summary>
	/// Returns a new instance on every call, so callers never share one.
	/// </summary>
	public IIfcType GetIfcType()
	{
		return new IfcBooleanOperand2X3();
	}
}
