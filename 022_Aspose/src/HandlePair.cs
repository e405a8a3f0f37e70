/// <summary>
/// Serializer that stores the first and second TypeSerializerRegistry items passed to its
/// constructor, both read-only afterwards.
/// </summary>
internal sealed class HandlePair : ISerializer
{
	private readonly TypeSerializerRegistry.FirstItem first;

	private readonly TypeSerializerRegistry.SecondItem second;

	public HandlePair(TypeSerializerRegistry.FirstItem firstItem, TypeSerializerRegistry.SecondItem secondItem)
	{
		first = firstItem;
		second = secondItem;
	}
}
