/// <summary>
/// Supplies a new IFC2X3 coil type entity on each call.
/// </summary>
internal sealed class CoilTypeFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCoilType2X3();
	}
}
