/// <summary>
/// Exposes one SubstringView through its Range method.
/// </summary>
internal interface ComponentValueBase
{
	SubstringView Range();
}
