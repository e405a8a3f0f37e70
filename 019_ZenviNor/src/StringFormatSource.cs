/// <summary>
/// Reports an attribute name from ResourceStrings2. For a header that a new ChunkLoader3 accepts
/// through IsValidName, it returns that loader as the initializer with true, and otherwise null
/// with false.
/// </summary>
internal sealed class StringFormatSource : AttributeResolver
{
	internal override string GetAttributeName() => ResourceStrings2.GetString(-923395044);

	internal override bool TryResolve(string header, out NameValidator initializer)
	{
		initializer = null;
		var result = new ChunkLoader3();
		if (result.IsValidName(header))
		{
			initializer = result;
			return true;
		}
		return false;
	}
}
