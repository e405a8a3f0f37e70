/// <summary>
/// Creates a new IFC4X3 IfcModulusOfRotationalSubgradeReactionSelect4X3 type value on each
/// GetIfcType call.
/// </summary>
internal sealed class IfcModulusSelectTypeFactory : IIfcTypeProvider
{
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcModulusOfRotationalSubgradeReactionSelect4X3();
	}
}
