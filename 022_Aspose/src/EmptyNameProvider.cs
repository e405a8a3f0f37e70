/// <summary>
/// Name provider that always returns an empty name.
/// </summary>
internal sealed class EmptyNameProvider : NameProviderBase
{
	public EmptyNameProvider() { }

	#region Public Methods
	/// <summary>
	/// Returns an empty name for the given node.
	/// </summary>
	/// <param name="obj">The node.</param>
	/// <returns>An empty string.</returns>
	public string GetName(BaseNode obj)
	{
		return string.Empty;
	}
	#endregion
}
