/// <summary>
/// Supplies a new AttributeDefinitionEntity, typed as CadEntity5, on every call.
/// </summary>
[LabelAttribute]
internal sealed class ProfileFactory : IPageProvider
{
	public CadEntity5 GetPage()
	{
		return new AttributeDefinitionEntity();
	}
}
