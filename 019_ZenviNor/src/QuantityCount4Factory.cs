using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Factory that yields a new IFC4 quantity count entity on each call.
/// </summary>
internal sealed class QuantityCount4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcQuantityCount4();
	}
}
