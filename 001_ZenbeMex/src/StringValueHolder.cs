/// <summary>
/// Carries a single string in a BaseItem, set and read directly through the Value field.
/// </summary>
internal sealed class StringValueHolder : BaseItem
{
	internal string Value;

	public StringValueHolder()
	{
	}
}
