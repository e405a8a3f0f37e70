/// <summary>
/// Registered option that reports a size of 0.0 along with its own resource label.
/// </summary>
internal sealed class SizeZeroOption : RegisteredEntity
{
	internal override double GetSize()
	{
		return 0.0;
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923452639);
	}
}
