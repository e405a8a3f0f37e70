internal sealed partial class LayoutHandler : StyleSourceBase
{
	/// <summary>
	/// Returns a new handler around the given source on every call.
	/// </summary>
	internal static LayoutHandler Create(StyleSource source)
	{
		return new LayoutHandler(source);
	}
}
