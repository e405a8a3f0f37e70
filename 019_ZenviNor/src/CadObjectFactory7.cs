/// <summary>
/// Creates a new ColladaParabolaSampler each time the base asks for a handler.
/// </summary>
internal sealed class CadObjectFactory7 : ColladaNodeBase
{
	internal override ColladaReaderBase CreateHandler()
	{
		return new ColladaParabolaSampler();
	}
}
