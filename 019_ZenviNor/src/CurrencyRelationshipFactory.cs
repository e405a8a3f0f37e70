/// <summary>
/// Returns a new IfcCurrencyRelationship4X3 entity on every GetEntity call.
/// </summary>
internal sealed class CurrencyRelationshipFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCurrencyRelationship4X3();
	}
}
