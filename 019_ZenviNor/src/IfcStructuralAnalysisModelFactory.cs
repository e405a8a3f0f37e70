/// <summary>
/// Creates a new IfcStructuralAnalysisModel4 entity on each GetEntity call.
/// </summary>
internal sealed class IfcStructuralAnalysisModelFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralAnalysisModel4();
	}
}
