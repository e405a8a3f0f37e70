/// <summary>
/// Registered option that reports a size of 24.0 along with its own resource label.
/// </summary>
internal sealed class SizeTwentyFourOption : RegisteredEntity
{
	internal override double GetSize()
	{
		return 24.0;
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923451693);
	}
}
