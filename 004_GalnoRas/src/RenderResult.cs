/// <summary>
/// Accepts a serializer and returns a bool from Accept.
/// </summary>
internal interface RenderResult
{
	[MarkerAttribute2(true)]
	bool Accept(ISerializer request);
}
