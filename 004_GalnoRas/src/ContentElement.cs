/// <summary>
/// Selector equatable to other selectors that also exposes a string value.
/// </summary>
internal interface ContentElement : ISelector, System.IEquatable<ISelector>
{
	string GetValue();
}
