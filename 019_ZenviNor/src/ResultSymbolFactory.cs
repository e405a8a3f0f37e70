/// <summary>
/// Supplies a new ColladaLineBuilder each time a handler is requested.
/// </summary>
internal sealed class ResultSymbolFactory : ColladaNodeBase
{
	internal override ColladaReaderBase CreateHandler()
	{
		return new ColladaLineBuilder();
	}
}
