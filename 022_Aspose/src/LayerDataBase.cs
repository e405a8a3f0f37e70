/// <summary>
/// Abstract ChunkBase subclass adding no members; only subclasses can call its protected
/// constructor.
/// </summary>
internal abstract class LayerDataBase : ChunkBase
{
	protected LayerDataBase()
	{
	}
}
