/// <summary>
/// A sealed subclass of qCM that adds only a public parameterless constructor.
/// </summary>
internal sealed class DefaultFwItem : qCM
{
	/// <summary>
	/// Empty body, so construction does only what qCM's parameterless constructor does.
	/// </summary>
	public DefaultFwItem()
	{
	}
}
