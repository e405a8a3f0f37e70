using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Each GetEntity call returns a new IfcTextLiteralWithExtent4X3 instance.
/// </summary>
internal sealed class IfcTextLiteralWithExtent : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcTextLiteralWithExtent4X3();
	}
}
