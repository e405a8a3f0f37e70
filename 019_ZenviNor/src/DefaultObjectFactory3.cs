/// <summary>
/// Supplies a new InstanceWithExtraResolver each time a handler is requested.
/// </summary>
internal sealed class DefaultObjectFactory3 : ElementHolder
{
	internal override ColladaReaderBase CreateHandler()
	{
		return new InstanceWithExtraResolver();
	}
}
