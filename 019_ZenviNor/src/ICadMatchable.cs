/// <summary>
/// Data provider that decides whether it accepts an ImageBase and reports its owning entity
/// factory.
/// </summary>
internal interface ICadMatchable : IDataProvider
{
	bool Accepts(ImageBase cf);

	IEntityFactory2 GetOwner();
}
