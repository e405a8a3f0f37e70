/// <summary>
/// Exposes a single text value.
/// </summary>
internal interface INamedText
{
	string Text();
}
