internal sealed class DefaultEntityFactory2 : ColladaNodeBase
{
	/// <summary>
	/// Each call returns a new ColladaNurbsProcessor.
	/// </summary>
	internal override ColladaReaderBase CreateHandler()
	{
		return new ColladaNurbsProcessor();
	}
}
