/// <summary>
/// Hands out a new ColladaSphereConverter each time a handler is requested.
/// </summary>
internal sealed class ObjectFactory4 : ColladaNodeBase2
{
	internal override ColladaReaderBase CreateHandler()
	{
		return new ColladaSphereConverter();
	}
}
