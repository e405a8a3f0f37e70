/// <summary>
///   Default processor
/// </summary>
internal sealed class DefaultProcessor
{
	/// <summary>
	///   Initializes a new instance of the <see cref="DefaultProcessor" /> class.
	/// </summary>
	public DefaultProcessor()
	{
	}
}
