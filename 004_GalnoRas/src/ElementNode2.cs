/// <summary>
/// Element source that also reports a name.
/// </summary>
internal interface ElementNode2 : IElementSource
{
	string GetName();
}
