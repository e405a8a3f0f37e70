/// <summary>
/// Returns a new IfcTextAlignment4X3 type value on every GetIfcType call.
/// </summary>
internal sealed class TextAlignmentFactory : IIfcTypeProvider
{
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextAlignment4X3();
	}
}
