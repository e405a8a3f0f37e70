/*
 * Returns a new IfcModulusOfSubgradeReactionMeasure4X3 instance on every GetIfcType call, with no
 * shared state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcModulusOfSubgradeReactionMeasure4X3TypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcModulusOfSubgradeReactionMeasure4X3();
	}
}
