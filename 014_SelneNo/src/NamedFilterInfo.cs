/// <summary>
/// Exposes a filter name and a numeric id held in two private fields.
/// </summary>
[Tag]
internal sealed class NamedFilterInfo : ImageFilter
{
	private string name;

	private int filterId;

	public override string Name => name;

	public override int FilterId => filterId;
}
