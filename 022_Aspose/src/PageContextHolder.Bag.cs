/// <remarks>This is an internal type and is not intended for use in your code.</remarks>
internal sealed class PageContextHolder
{
	#region --- Fields ---

	/// <summary>
	/// Starts null; the constructor never assigns it.
	/// </summary>
	private IStringProvider stringProvider;
	#endregion

	public PageContextHolder()
	{
	}
}
