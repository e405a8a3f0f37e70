/// <summary>
/// A KeyWrapEngine whose only addition is building its base with a new DefaultOptions4.
/// </summary>
internal sealed class DefaultConverter : KeyWrapEngine
{
	public DefaultConverter() : base(new DefaultOptions4())
	{
	}
}
