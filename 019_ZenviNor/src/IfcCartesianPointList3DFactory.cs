/// <summary>
/// Creates a new IfcCartesianPointList3D4 entity on each GetEntity call.
/// </summary>
internal sealed class IfcCartesianPointList3DFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCartesianPointList3D4();
	}
}
